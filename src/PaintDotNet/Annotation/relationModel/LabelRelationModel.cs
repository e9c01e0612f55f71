/*
 * Holds a named label entry with an id and a list of child label kinds, each child pairing a name
 * with a DrawToolType and a Type.
 */
using PaintDotNet.Annotation.Enum;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Annotation.relationModel
{
    public class LabelRelationModel
    {
        public int id;
        public string name;

        public List<ChildLabel> childLabel;

        public class ChildLabel
        {
            public string name;
            public DrawToolType drawToolType;
            public Type type;
        }
    }
}

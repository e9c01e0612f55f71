/*
 * Holds a named measurement entry with an id and a list of child kinds, each child pairing a name
 * with a DrawToolType and a Type, all exposed as auto-properties.
 */
using PaintDotNet.Annotation.Enum;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Annotation.relationModel
{
    public class MeasureRelationModel
    {
        public int id { get; set; }
        public string name { get; set; }

        public List<ChildLabel> childLabel;

        public class ChildLabel
        {
            public string name { get; set; }
            public DrawToolType drawToolType { get; set; }
            public Type type { get; set; }
        }
    }
}

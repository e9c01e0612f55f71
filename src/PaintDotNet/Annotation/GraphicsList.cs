using PaintDotNet.Annotation.Enum;
using System.Drawing;

namespace PaintDotNet.Annotation
{
    /// <summary>
    /// The drawing objects of one surface. Index 0 is the top: new objects are inserted there,
    /// hit-testing walks from 0, and drawing runs from the last index up to 0.
    /// </summary>
    public class GraphicsList
    {
        private readonly List<DrawObject> graphicsList = new List<DrawObject>();
        private readonly List<DocumentDirtyObserver> observers = new List<DocumentDirtyObserver>();
        private bool dirty;

        /// <summary>Raised when the selection changes through OnSelectChanged.</summary>
        public event EventHandler SelectChanged;

        public int Count => graphicsList.Count;

        public DrawObject this[int index] => graphicsList[index];

        /// <summary>
        /// True once the objects changed; observers are told each time it is set to true.
        /// </summary>
        public bool Dirty
        {
            get => dirty;
            set
            {
                dirty = value;
                if (value)
                {
                    foreach (DocumentDirtyObserver observer in observers.ToArray())
                    {
                        observer.IsDirty(this);
                    }
                }
            }
        }

        public void AddObserver(DocumentDirtyObserver observer)
        {
            if (!observers.Contains(observer))
                observers.Add(observer);
        }

        public void RemoveObserver(DocumentDirtyObserver observer)
        {
            observers.Remove(observer);
        }

        /// <summary>The selected objects, in list order.</summary>
        public IEnumerable<DrawObject> Selection
        {
            get
            {
                foreach (DrawObject o in graphicsList.ToArray())
                {
                    if (o.Selected)
                        yield return o;
                }
            }
        }

        public int SelectionCount => graphicsList.Count(o => o.Selected);

        /// <summary>Inserts at the top (index 0).</summary>
        public void Add(DrawObject obj)
        {
            graphicsList.Insert(0, obj);
        }

        public void RemoveAt(int index)
        {
            graphicsList.RemoveAt(index);
        }

        public void RemoveObj(DrawObject obj)
        {
            graphicsList.Remove(obj);
        }

        public void Clear()
        {
            graphicsList.Clear();
        }

        /// <summary>Removes the object added last, which stands at index 0.</summary>
        public void DeleteLastAddedObject()
        {
            if (graphicsList.Count > 0)
                graphicsList.RemoveAt(0);
        }

        /// <summary>Puts an object in place of the one at the index.</summary>
        public void Replace(int index, DrawObject obj)
        {
            if (index >= 0 && index < graphicsList.Count)
                graphicsList[index] = obj;
        }

        public void UnselectAll()
        {
            foreach (DrawObject o in graphicsList)
            {
                o.Selected = false;
            }
        }

        public void SelectAll()
        {
            foreach (DrawObject o in graphicsList)
            {
                o.Selected = true;
            }
        }

        /// <summary>Selects every object that intersects the rectangle (image coordinates).</summary>
        public void SelectInRectangle(Rectangle rectangle)
        {
            UnselectAll();
            foreach (DrawObject o in graphicsList)
            {
                if (o.IntersectsWith(rectangle))
                    o.Selected = true;
            }
        }

        /// <summary>Deletes the selected objects; true when any was deleted.</summary>
        public bool DeleteSelection()
        {
            return graphicsList.RemoveAll(o => o.Selected) > 0;
        }

        /// <summary>Moves the selected objects to the bottom (the end of the list), keeping their order.</summary>
        public bool MoveSelectionToBack()
        {
            List<DrawObject> selected = graphicsList.Where(o => o.Selected).ToList();
            if (selected.Count == 0)
                return false;

            graphicsList.RemoveAll(o => o.Selected);
            graphicsList.AddRange(selected);
            return true;
        }

        /// <summary>Moves the selected objects to the top (index 0), keeping their order.</summary>
        public bool MoveSelectionToFront()
        {
            List<DrawObject> selected = graphicsList.Where(o => o.Selected).ToList();
            if (selected.Count == 0)
                return false;

            graphicsList.RemoveAll(o => o.Selected);
            graphicsList.InsertRange(0, selected);
            return true;
        }

        public List<DrawObject> GetDrawToolTypeList(DrawToolType drawToolType)
        {
            return graphicsList.Where(o => o.drawToolType == drawToolType).ToList();
        }

        public bool IsExsitSpecificObject(DrawToolType drawToolType)
        {
            return graphicsList.Any(o => o.drawToolType == drawToolType);
        }

        public void OnSelectChanged()
        {
            SelectChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Draws the objects bottom to top, then the handles of the selected ones.</summary>
        public void Draw(Graphics g)
        {
            for (int i = graphicsList.Count - 1; i >= 0; i--)
            {
                DrawObject o = graphicsList[i];
                o.Draw(g);
                if (o.Selected)
                    o.DrawTracker(g);
            }
        }
    }
}

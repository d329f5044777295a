// Stand-in for Office's running object table: the applications of one kind that were started and
// have not quit, the first started first.
using System.Collections.Generic;

namespace Interop.Office
{
    internal class RunningObjectTable<T>
    {
        readonly List<T> _List = new List<T>();

        public void Add(T App)
        {
            lock (_List)
            {
                _List.Add(App);
            }
        }

        public void Remove(T App)
        {
            lock (_List)
            {
                _List.Remove(App);
            }
        }

        public T[] ToArray()
        {
            lock (_List)
            {
                return _List.ToArray();
            }
        }
    }
}

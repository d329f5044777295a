// Stand-in for Access's CurrentProject object: the database the application has open.
namespace Microsoft.Office.Interop.Access
{
    public class CurrentProject
    {
        internal CurrentProject(string FullName)
        {
            this.FullName = FullName;
        }

        public string FullName { get; private set; }
    }
}

namespace SolraRix
{
    /// <summary>
    /// One job of the process queue: what to do (type) with which build of which unit.
    /// </summary>
    public class VALVIVELProcess
    {
        public UnitInfo unit;
        public Build build;
        public string type;
        public float timeout;

        public VALVIVELProcess(UnitInfo unit_, Build build_, string type_, float timeout_)
        {
            unit = unit_;
            build = build_;
            type = type_;
            timeout = timeout_;
        }
    }
}

namespace BelraVex
{
    /// <summary>
    /// The file interface the log writer holds: open a path for writing and close it again.
    /// UEFile is the one implementation.
    /// </summary>
    public abstract class UEVirtualFile
    {
        public abstract bool OpenWrite(string path, OPEN_MODE mode);

        public abstract void Close();
    }
}

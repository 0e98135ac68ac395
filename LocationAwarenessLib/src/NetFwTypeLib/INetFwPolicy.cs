using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    /// <summary>
    /// The firewall policy that INetFwMgr.LocalPolicy returns; no member of it is called, so none is
    /// declared. The Guid must match the Windows firewall policy interface.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
    public interface INetFwPolicy
    {
    }
}

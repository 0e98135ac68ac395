/*
 * The Windows Firewall manager COM interface; it declares only LocalPolicy, which returns the
 * local INetFwPolicy.
 */
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    [ComImport, TypeIdentifier, Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { [DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}

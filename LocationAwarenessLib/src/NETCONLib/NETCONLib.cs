/*
 * Declares the COM interfaces of the Windows network sharing manager, which enumerate connections,
 * read each connection's name and GUID, and turn Internet Connection Sharing on or off for it.
 * Each interface carries the GUID of its COM counterpart, and TypeIdentifier lets it stand in for
 * a type with the same GUID from another assembly. The usual path is to walk EnumEveryConnection,
 * then pass each INetConnection to the indexer to get its sharing configuration and to
 * get_NetConnectionProps to get its properties.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETCONLib
{
    [ComImport, TypeIdentifier, Guid("F4277C95-CE5B-463D-8167-5662D9BCAA72")]
    public interface INetConnectionProps
    {
        string Guid { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        string Name { [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport, TypeIdentifier, Guid("C08956B6-1CD3-11D1-B1C5-00805FC1270E")]
    public interface INetSharingConfiguration
    {
        bool SharingEnabled { [DispId(1)] get; }
        tagSHARINGCONNECTIONTYPE SharingConnectionType { [DispId(2)] get; }
        [DispId(3)]
        void DisableSharing();
        /// <summary>
        /// The argument says whether this connection acts as the public or the private side of the
        /// share.
        /// </summary>
        [DispId(4)]
        void EnableSharing([In] tagSHARINGCONNECTIONTYPE Type);
    }

    [ComImport, TypeIdentifier, Guid("33C4643C-7811-46FA-A89A-768597BD7223")]
    public interface INetSharingEveryConnectionCollection : IEnumerable
    {
        /// <summary>
        /// DispId -4 marks the standard enumerator member, and the custom marshaler wraps the COM
        /// enumerator as an IEnumerator so that foreach works; items come back as object and must
        /// be cast.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// One network connection; only passed back to the sharing manager, so no member is declared.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("C08956A1-1CD3-11D1-B1C5-00805FC1270E")]
    public interface INetConnection
    {
    }

    /// <summary>
    /// The coclass interface of INetSharingManager: what the manager created from its CLSID is cast to.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("C08956B7-1CD3-11D1-B1C5-00805FC1270E")]
    public interface NetSharingManager : INetSharingManager
    {
    }

    [ComImport, TypeIdentifier, Guid("C08956B7-1CD3-11D1-B1C5-00805FC1270E")]
    public interface INetSharingManager
    {
        /// <summary>
        /// IndexerName gives the getter the name of the COM property,
        /// get_INetSharingConfigurationForINetConnection, so it binds to that property.
        /// </summary>
        [IndexerName("INetSharingConfigurationForINetConnection")]
        INetSharingConfiguration this[[In, MarshalAs(UnmanagedType.Interface)] INetConnection pNetConnection] { [DispId(6)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        INetSharingEveryConnectionCollection EnumEveryConnection { [DispId(7)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// SpecialName with the get_ prefix declares a getter for a property that takes a
        /// parameter, which C# cannot write as a property, so it is called as a method.
        /// </summary>
        [SpecialName, DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        INetConnectionProps get_NetConnectionProps([In, MarshalAs(UnmanagedType.Interface)] INetConnection pNetConnection);
    }

    [TypeIdentifier("43e734ca-043d-4a70-9a2c-a8f254063d91", "NETCONLib.tagSHARINGCONNECTIONTYPE")]
    public enum tagSHARINGCONNECTIONTYPE
    {
        /// <summary>
        /// PUBLIC marks the connection whose access is shared, and PRIVATE marks the connection
        /// that receives it.
        /// </summary>
        ICSSHARINGTYPE_PUBLIC = 0,
        ICSSHARINGTYPE_PRIVATE = 1
    }
}

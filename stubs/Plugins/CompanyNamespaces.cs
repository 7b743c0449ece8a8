// Stand-in for the company namespaces that src imports and never uses: each holds only an internal marker.
// A namespace with no type at all is not visible to another assembly (src's `using` would fail with CS0246).
namespace UnityBaseSystem { static class NamespaceMarker { } }
namespace CalenderParameter { static class NamespaceMarker { } }
namespace UserDataClass { static class NamespaceMarker { } }
namespace MPAcceleratorSystem { static class NamespaceMarker { } }
namespace S3 { static class NamespaceMarker { } }
namespace S3Log { static class NamespaceMarker { } }
namespace Orthros { static class NamespaceMarker { } }
namespace AssemblyCSharp { static class NamespaceMarker { } }

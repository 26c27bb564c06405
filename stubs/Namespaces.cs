// Stands in for outside packages that the scripts name only in `using` lines and never use:
// MasterAudio (DarkTonic.MasterAudio), Boomlagoon's JSON (Boomlagoon.JSON), LoaderCore, ET and DDD.
// A namespace exists only while it holds a type, so each holds one empty internal marker.
namespace DarkTonic.MasterAudio { internal static class MasterAudioNamespaceMarker { } }
namespace Boomlagoon.JSON { internal static class BoomlagoonJsonNamespaceMarker { } }
namespace LoaderCore { internal static class LoaderCoreNamespaceMarker { } }
namespace ET { internal static class ETNamespaceMarker { } }
namespace DDD { internal static class DDDNamespaceMarker { } }

/*
 * Stand-in for the libraries whose namespaces the game's files import but use nothing from:
 * Firebase (+ Analytics), SimpleJSON, Prime31's P31RestKit, STORM_COMMON, SpreadSheetData,
 * Branomex.Utility, AssemblyCSharp and JMFUnityBase. A namespace exists only with a type in it,
 * so each holds one empty marker.
 */
namespace Firebase { internal static class NamespaceMarker { } }
namespace Firebase.Analytics { internal static class NamespaceMarker { } }
namespace SimpleJSON { internal static class NamespaceMarker { } }
namespace P31RestKit { internal static class NamespaceMarker { } }
namespace STORM_COMMON { internal static class NamespaceMarker { } }
namespace SpreadSheetData { internal static class NamespaceMarker { } }
namespace Branomex.Utility { internal static class NamespaceMarker { } }
namespace AssemblyCSharp { internal static class NamespaceMarker { } }
namespace JMFUnityBase { internal static class NamespaceMarker { } }

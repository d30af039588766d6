// Stand-in for the namespaces that the game imports and never calls (VeldeLia.Sound,
// VeldeLia.Sound.Base, SimpleJSON): a namespace exists only while it holds a type.
namespace VeldeLia.Sound { internal static class Placeholder { } }
namespace VeldeLia.Sound.Base { internal static class Placeholder { } }
namespace SimpleJSON { internal static class Placeholder { } }

// Stand-in for namespaces of outside packages that the scripts name only in a `using`.
// A namespace exists only if it holds a type, so each holds one empty placeholder.
namespace HeavyDutyInspector { internal class Placeholder { } }
namespace DentedPixel { internal class Placeholder { } }
namespace BELRETOR.Utilities { internal class Placeholder { } }
namespace BELRETOR.Input { internal class Placeholder { } }

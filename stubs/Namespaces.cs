// Stand-ins for the Parse SDK and the AdvancedInspector plug-in: the scripts only name their
// namespaces in using lines, so each holds one empty marker type (C# needs a type to know a namespace).
namespace Parse
{
	internal static class ParseNamespace { }
}

namespace AdvancedInspector
{
	internal static class AdvancedInspectorNamespace { }
}

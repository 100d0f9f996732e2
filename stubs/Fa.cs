// Stand-in for the Fa Persian text plug-in: it shapes Persian letters for Unity's text renderer.
// Nothing renders here, so the text comes back as it is.
public static class Fa
{
	public static string faConvert(string text) { return text; }
}

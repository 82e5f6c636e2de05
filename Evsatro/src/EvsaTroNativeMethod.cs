/// <summary>
/// Gives managed code two bool-returning functions exported by the native veerun90.dll, called
/// through P/Invoke with ANSI string marshalling.
/// </summary>
public class EvsaTroNativeMethod
{
	[System.Runtime.InteropServices.DllImport("veerun90.dll", EntryPoint = "veeUse80DataTypes", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
	public static extern bool veeUse80DataTypes();
	[System.Runtime.InteropServices.DllImport("veerun90.dll", EntryPoint = "isQuoteStrLegal", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
	public static extern bool isQuoteStrLegal(string quotedStr);
}

/*
 * A 4-byte native value whose copy and destroy steps are handed to Module1.ons and Module1.onr.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct aie
{
	[SpecialName]
	public unsafe static void CopyConstruct(aie* A_0, aie* A_1)
	{
		Module1.ons(A_0, A_1);
	}

	[SpecialName]
	public unsafe static void Destruct(aie* A_0)
	{
		Module1.onr(A_0);
	}
}

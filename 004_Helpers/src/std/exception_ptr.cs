/*
 * Managed view of the 8-byte native std::exception_ptr. Copying and destruction go through
 * Module1's __ExceptionPtrCopy and __ExceptionPtrDestroy, which keep the shared exception alive
 * while any copy exists.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct exception_ptr
	{
		[SpecialName]
		public unsafe static void CopyConstruct(exception_ptr* A_0, exception_ptr* A_1)
		{
			Module1.__ExceptionPtrCopy(A_0, A_1);
		}

		[SpecialName]
		public unsafe static void Destruct(exception_ptr* A_0)
		{
			Module1.__ExceptionPtrDestroy(A_0);
		}
	}
}

/*
 * Gives native code a managed object with three (sender, ChartDataEventArgs) methods for chart
 * delete, save-member and execute events. Each one forwards both arguments to a Module1 function
 * and returns that function's result. The stored CChartListViewObj pointer serves only to mark the
 * proxy as attached: the constructor sets it, detach() clears it, and no forwarded call receives
 * it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Sage.PL.Charts;

/// <summary>
/// Size 188 fixes the struct at the native object's byte size, and managed code reaches it only
/// through pointers.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 188)]
[NativeCppClass]
internal struct CChartListViewObj
{
	public class delegate_proxy_type
	{
		private unsafe CChartListViewObj* m_p_native_target;

		public unsafe delegate_proxy_type(CChartListViewObj* pNativeTarget)
		{
			m_p_native_target = pNativeTarget;
		}

		public unsafe void detach()
		{
			m_p_native_target = null;
		}

		public unsafe SaveChartDataResult OnDeleteChart(object arg0, ChartDataEventArgs arg1)
		{
			// Once detach() has run, or if the proxy was built with a null pointer, each handler
			// throws ArgumentNullException here and forwards nothing.
			if ((long)m_p_native_target == 0L)
			{
				throw new ArgumentNullException("Delegate call failed: Native sink was not attached or has already detached from the managed proxy (m_p_native_target == NULL). Hint: see if native sink was destructed or not constructed properly");
			}
			return Module1.qmn(arg0, arg1);
		}

		public unsafe SaveChartDataResult OnSaveChartMember(object arg0, ChartDataEventArgs arg1)
		{
			if ((long)m_p_native_target == 0L)
			{
				throw new ArgumentNullException("Delegate call failed: Native sink was not attached or has already detached from the managed proxy (m_p_native_target == NULL). Hint: see if native sink was destructed or not constructed properly");
			}
			return Module1.qmk(arg0, arg1);
		}

		public unsafe void OnExecuteChart(object arg0, ChartDataEventArgs arg1)
		{
			if ((long)m_p_native_target == 0L)
			{
				throw new ArgumentNullException("Delegate call failed: Native sink was not attached or has already detached from the managed proxy (m_p_native_target == NULL). Hint: see if native sink was destructed or not constructed properly");
			}
			Module1.qmm(arg0, arg1);
		}
	}
}

namespace Helpers
{
	using Lorvomex.Common.Defs;
	using Sage.PL.Common.HtmlHelpManager.Interfaces;
	using System;

	public partial class HmfHtmlHelpManager
	{
		/// <summary>
		/// The address of the help page of one help context, from the program's help manager.
		/// </summary>
		public virtual String GetHelpContextURL(uint helpContextId)
		{
			return FServiceLocator.GetInstance<IHtmlHelpManager>().GetHelpContextURL(helpContextId);
		}
	}
}

/// <summary>
/// Gives the native main frame of the application.
/// </summary>
internal interface IMainWindowProviderNative
{
	unsafe CMainFrame* GetMainWindow();
}

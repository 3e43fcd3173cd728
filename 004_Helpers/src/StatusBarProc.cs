/*
 * Turns window message 12 into progress-indicator updates. Procedure accepts only that message,
 * and SetProgress parses the text from its parameters into a label and an optional percentage. The
 * indicator's Text and IsOperationInProgress are written only when they differ from the parsed
 * values. After a change, DoEvents pumps the WPF dispatcher until it is idle, so the new state is
 * processed before control returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Sage.PL.Navigation.WPF.Controls;
using Lorvomex.HMF.ManagedExtensions.Interfaces;

internal partial class StatusBarProc
{
    private IOperationProgressIndicator _operationProgressIndicator;

    private BottomStatusPanel _statusBarControl;

    public StatusBarProc(IOperationProgressIndicator operationProgressIndicator, BottomStatusPanel statusBarControl)
    {
        _operationProgressIndicator = operationProgressIndicator;
        _statusBarControl = statusBarControl;
    }

    public void SetProgress(IntPtr wParam, IntPtr lParam)
    {
        // Nothing is parsed or updated while Module1.SAGE_WPF_UNSAFE_STATE() returns true.
        if (!Module1.SAGE_WPF_UNSAFE_STATE())
        {
            ProgressData progress = new ProgressData(GetTranslatedText(wParam, lParam));

            var isChanged = false;

            if (_operationProgressIndicator.Text != progress.Text)
            {
                _operationProgressIndicator.Text = progress.Text;
                isChanged = true;
            }

            // The flag tracks only whether a percentage was parsed, not its value. If neither the
            // flag nor the text changed, the method returns without pumping.
            if (_operationProgressIndicator.IsOperationInProgress != progress.Progress.HasValue)
                _operationProgressIndicator.IsOperationInProgress = progress.Progress.HasValue;
            else if (!isChanged)
                return;

            this.DoEvents();
        }
    }

    public void DoEvents()
    {
        DispatcherFrame frame = new DispatcherFrame();
        // The ApplicationIdle callback runs only after queued work of higher priority. The nested
        // frame therefore processes pending items, and then ExitFrame clears Continue and
        // PushFrame returns.
        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new DispatcherOperationCallback(ExitFrame), frame);
        Dispatcher.PushFrame(frame);
    }

    public static object ExitFrame(object frame)
    {
        ((DispatcherFrame)frame).Continue = false;

        return frame;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool Procedure(uint message, IntPtr wParam, IntPtr lParam, ref IntPtr result)
    {
        // Returning false leaves every other message to the caller, and result is never written.
        if (message != 12)
            return false;

        SetProgress(wParam, lParam);

        return true;
    }

    public class ProgressData
    {
        public string Text;

        public int? Progress;

        public int? Scheme;

        public ProgressData(string text)
        {
            // "Saving=45%,2" gives text "Saving", progress 45 and schema 2, while "Ready" gives
            // text only. "50% done" matches neither branch, so the match fails and Text becomes
            // empty.
            System.Text.RegularExpressions.Match match = new System.Text.RegularExpressions.Regex("^(?:(?<text>[^%]*)|(?<text>.*)=(?<progress>\\d*)%(?:,(?<schema>\\d*))?)$").Match(text);
            Text = match.Groups["text"].Value;

            System.Text.RegularExpressions.Group group = match.Groups["progress"];

            // An empty digit run such as "x=%" still succeeds here, so an empty value or one
            // beyond int range leaves Progress unset.
            int parsed;
            if (group.Success && int.TryParse(group.Value, out parsed))
            {
                Progress = parsed;
            }

            group = match.Groups["schema"];

            if (group.Success && int.TryParse(group.Value, out parsed))
            {
                Scheme = parsed;
            }
        }
    }
}

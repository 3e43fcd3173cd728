/*
 * Builds a list window from the messages each time Show is called. Each message becomes one list
 * item whose text is its severity label and message, and whose Tag keeps the message so that a
 * double-click can hand it back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.Common.Controls.Services
{
    /// <summary>
    /// Shows the messages of an operation in a window: one line each, severity first.
    /// </summary>
    public class ValidationInfoUIService : IValidationInfoUIService
    {
        public void Show(IList<DataFieldMessage> messages, object owner, Action<DataFieldMessage> onMessageChosen, bool modal, string title)
        {
            var list = new ListBox
            {
                ItemsSource = messages.Select(m => new ListBoxItem { Content = Severity(m.Severity) + ": " + m.Message, Tag = m }).ToList()
            };
            // Without a callback a double-click does nothing. With one, the window stays open
            // after a message is chosen.
            if (onMessageChosen != null)
                list.MouseDoubleClick += (s, e) => { if ((list.SelectedItem as ListBoxItem)?.Tag is DataFieldMessage chosen) onMessageChosen(chosen); };
            // An owner that is not a Window falls back to the application's main window, or to no
            // owner when there is no current application.
            var window = new Window
            {
                Title = title,
                Content = list,
                Width = 600,
                Height = 400,
                Owner = owner as Window ?? System.Windows.Application.Current?.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // ShowDialog blocks until the window is closed; Show returns at once.
            if (modal)
                window.ShowDialog();
            else
                window.Show();
        }

        private static string Severity(MessageSeverity severity)
        {
            switch (severity)
            {
                case MessageSeverity.Error: return "Błąd";
                case MessageSeverity.Warning: return "Ostrzeżenie";
                // Any severity other than Error and Warning gets the information label.
                default: return "Informacja";
            }
        }
    }
}

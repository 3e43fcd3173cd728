using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.Common.Business.Interfaces.HtmlPreview;
using Sage.PL.Common.Business.Interfaces.HtmlPreview.Services;
using Sage.PL.Common.Module.Helpers;
using Unity;

namespace Sage.PL.Common.Business.ViewLayer.HtmlPreview
{
    /// <summary>
    /// The "Podgląd" toggle of a card index: switches on and off a window showing the HTML preview
    /// of the current row. The data name the preview is made for is the name the toggle button
    /// was registered under (e.g. "Product"); the window shows the row current when it opens, or
    /// the service's error page when the preview cannot be made.
    /// </summary>
    public static class HtmlPreviewCommandHelper
    {
        private static readonly Dictionary<ICommand, Window> openPreviews = new Dictionary<ICommand, Window>();

        public static void Execute<T>(ExecutedRoutedEventArgs e, IUnityContainer container)
        {
            e.Handled = true;
            if (openPreviews.TryGetValue(e.Command, out var window))
            {
                window.Close();
                return;
            }
            var parameter = e.Parameter as CardIndexCommandParam;
            string dataName = DataName(e.Command, container);
            if (parameter?.CurrentItemId == null || dataName == null || !container.IsRegistered<IHtmlCreationService>())
                return;

            var service = container.Resolve<IHtmlCreationService>();
            HtmlCreationResult result;
            try
            {
                result = service.CreateHtml(dataName, parameter.CurrentItemId.Value);
            }
            catch (Exception ex)
            {
                result = service.CreateHtml("Podgląd", ex);
            }
            // No preview definition for the data gives no result: the service's page says so.
            if (result?.Html == null)
                result = service.CreateHtml("Podgląd", new InvalidOperationException($"Brak definicji podglądu dla danych \"{dataName}\"."));
            var browser = new WebBrowser();
            browser.NavigateToString(result.Html);
            window = new Window { Title = "Podgląd", Content = browser, Width = 700, Height = 800 };
            window.Closed += (s, a) => openPreviews.Remove(e.Command);
            openPreviews[e.Command] = window;
            window.Show();
        }

        public static void CanExecute<T>(CanExecuteRoutedEventArgs e, IUnityContainer container)
        {
            e.CanExecute = openPreviews.ContainsKey(e.Command) || (e.Parameter as CardIndexCommandParam)?.CurrentItemId > 0;
        }

        /// <summary>The registration name of the toggle button whose command this is.</summary>
        private static string DataName(ICommand command, IUnityContainer container)
        {
            return container.Registrations
                .Where(r => r.RegisteredType.IsGenericType && r.RegisteredType.GetGenericTypeDefinition() == typeof(ICommandPlugin<>))
                .Where(r => container.Resolve(r.RegisteredType, r.Name) is var plugin
                    && plugin.GetType().IsGenericType
                    && plugin.GetType().GetGenericTypeDefinition() == typeof(CardIndexPluginsRegistration.ToggleCommandPlugin<>)
                    && plugin.GetType().GetProperty(nameof(ICommandPlugin<object>.WrappedCommand)).GetValue(plugin) == command)
                .Select(r => r.Name)
                .FirstOrDefault();
        }
    }
}

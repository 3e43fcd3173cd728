/*
 * Hosts a card index of departments; the constructor wires the given view model and services into
 * the CardIndexControl declared in XAML, and there is no other code behind.
 */
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Application.ViewModels;
using Sage.PL.Common.Application.ViewModels.CardIndex;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces;
using Sage.PL.Handel.ApplicationLayer.ViewModels;
using System;
using System.Windows;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Interfaces.UserSettings;

namespace Sage.PL.Handel.ViewLayer.Views
{
    public partial class KSeFDepartmentsCardIndexView : CardIndexView
    {
        public KSeFDepartmentsCardIndexView(KSeFDepartmentsCardIndexViewModel viewModel, LayoutManagerViewModel layoutManagerViewModel, ISettingsService settingsService, ICardIndexIdentifiersRepository identifiersRepository, ICommonLayoutSettingsService layoutSettingsService, IShellNavigator shellNavigator, IShowMessage showMessageService, IUserSettingsService userSettingsService, ISearchColumnFilter searchColumnFilter) : base(viewModel)
        {
            InitializeComponent();
            Initialize(this.CardIndexControl, showMessageService);
            // InitializeComponent must run first because it creates CardIndexControl. The control
            // then gets a new side-bar data-template dictionary loaded by pack URI from another
            // assembly, with two optional arguments passed as null.
            this.CardIndexControl.Initialize(viewModel, layoutManagerViewModel, settingsService, identifiersRepository, layoutSettingsService, shellNavigator, new ResourceDictionary { Source = new Uri("pack://application:,,,/Sage.PL.Common.Controls;component/DataTemplates/SideBarsDataTemplates.xaml") }, showMessageService, userSettingsService, null, searchColumnFilter, null);
        }
    }
}

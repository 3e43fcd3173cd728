using System.Collections.Generic;
using Sage.PL.Common.Wpf.Validation.ErrorInformation;
using Sage.PL.Common.Wpf.ViewModel;

namespace Sage.PL.Common.Wpf.Validation
{
    /// <summary>
    /// A validation policy: returns the errors of <paramref name="propertyName"/> on the view model.
    /// </summary>
    public delegate List<ValidationErrorInfo> ValidationMethod(ViewModelBase viewModel, string propertyName);
}

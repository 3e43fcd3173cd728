// Stand-in for the grid library's MVVM view-model base class.
namespace DevExpress.Mvvm
{
    /// <summary>Base of view models; its value store and notifications come from <see cref="BindableBase"/>.</summary>
    public abstract class ViewModelBase : BindableBase
    {
    }
}

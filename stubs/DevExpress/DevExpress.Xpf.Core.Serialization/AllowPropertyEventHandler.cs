// Stand-in for the grid library's layout serializer: handler of DXSerializer.AllowPropertyEvent.
namespace DevExpress.Xpf.Core.Serialization
{
    public delegate void AllowPropertyEventHandler(object sender, AllowPropertyEventArgs e);
}

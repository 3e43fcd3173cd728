/// <summary>
/// Copies four numbers and two optional names out of a native menu item at fixed byte offsets; each
/// name stays null when the Module1.wvj check on it returns true.
/// </summary>
public class CardIndexCommandExtraParams
{
	public uint Domain;

	public uint Content;

	public uint How;

	public uint Param;

	public string Name1;

	public string Name2;

	public bool FullLoad;

	public unsafe CardIndexCommandExtraParams(CardIndexMenuItem* item)
	{
		byte* data = (byte*)item;
		Domain = *(uint*)(data + 16);
		Content = *(uint*)(data + 26);
		How = *(uint*)(data + 30);
		Param = *(uint*)(data + 34);

		ATL.hl* firstName = (ATL.hl*)(data + 38);
		if (!Module1.wvj(firstName))
		{
			Name1 = new string(Module1.wuw(firstName));
		}

		ATL.hl* secondName = (ATL.hl*)(data + 42);
		if (!Module1.wvj(secondName))
		{
			Name2 = new string(Module1.wuw(secondName));
		}
	}
}

/// <summary>
/// The panels UIManager opens; BasePanel parses these names.
/// </summary>
public enum UIPanelType
{
	mainMenu,
	player_data,
	activity,
	task,
	mail,
	skill
}

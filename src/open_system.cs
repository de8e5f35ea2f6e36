using UnityEngine;

/// <summary>
/// Scene script holding the HUD systems that open by round (week_player.system_open); guide panels are shown under it.
/// </summary>
public class open_system : MonoBehaviour
{
	public static open_system InstanceOpenSystem;
	public GameObject skillbutton;
	public GameObject ParentdreamGameObject;
	public GameObject PressureGameObject;
	public GameObject FacerewardGameObject;
	public GameObject MoneyGameObject;
	public GameObject ShopGameObject;
	public GameObject GirlGameObject;

	void Awake()
	{
		InstanceOpenSystem = this;
	}

	public void opensystem(GameObject system)
	{
		system.SetActive(true);
	}
}

/*
 * Adds an end button to this panel at runtime in Start; clicking it instantiates the info panel
 * prefab as a child at this panel's position. generation_start loads the main menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class panel_end : MonoBehaviour
	{
		public GameObject InfopanelGameObject;

		public panel_end()
		{
		}

		public void openEnd()
		{
			Object.Instantiate<GameObject>(this.InfopanelGameObject, base.gameObject.transform.position, Quaternion.identity, base.gameObject.transform);
		}

		public void generation_start()
		{
			SceneManager.LoadScene("main_menu");
		}

		public void init()
		{
			// Instantiate copies the new GameObject; the original empty object is then destroyed.
			GameObject original = new GameObject();
			GameObject endButton = Object.Instantiate<GameObject>(original, base.transform.position, Quaternion.identity, base.transform);
			Object.Destroy(original);
			endButton.name = "end_button";
			// The Image gives the button a graphic for UI raycasts to hit.
			endButton.AddComponent<Image>();
			endButton.AddComponent<Button>();
			Button button = endButton.GetComponent<Button>();
			button.onClick.AddListener(delegate {
                this.openEnd();
            });
		}

		private void Start()
		{
			this.init();
		}
    }

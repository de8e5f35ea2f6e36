/*
 * Settings panel that ties the window mode, sound volume, music volume, resolution and frame rate
 * controls to the live engine settings and saves each choice to PlayerPrefs. Awake finds the child
 * controls and the audio manager's two sources, and wires clicks on the social images. Start then
 * calls init, which sets each control from current values and adds its listener, and hooks up the
 * close and back-to-main buttons. Dropdown items call RefreshResolution or RefreshFrame, which
 * take the chosen index from the clicked item's name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class setting_in : MonoBehaviour
{
	Slider voiceSlider;
	Slider bgmSlider;
	AudioSource audioSource;
	AudioSource bgmSource;
	public Toggle is_window;
	Dictionary<string, Image> mImages;
	public GameObject panelhelp;
	public GameObject panelcredit;

	int[] frames = new int[]{ 30, 60 };
	DropdownGrid resolutionDropdown;
	DropdownGrid frameDropdown;

	public void init ()
	{
		// The toggle reflects the current mode, and the saved Windowed flag is rewritten to match
		// it each time the panel opens.
		is_window.isOn = !Screen.fullScreen;
		PlayerPrefs.SetInt ("Windowed", is_window.isOn ? 1 : 0);
		is_window.onValueChanged.AddListener ((bool ison) =>
		{
			// Toggle on means windowed, so full screen is its opposite.
			Screen.fullScreen = !is_window.isOn;
			PlayerPrefs.SetInt ("Windowed", is_window.isOn ? 1 : 0);
		});
		//初始化两个音量
		InitAudio (voiceSlider, audioSource, "VoiceVolume");
		InitAudio (bgmSlider, bgmSource, "BGMVolume");
		//初始化分辨率选项
		InitResolution ();
		InitFrame ();
	}

	void InitFrame ()
	{
		foreach (int item in frames) {
			frameDropdown.AddItem (item.ToString (), RefreshFrame);
		}
		int frame = PlayerPrefs.GetInt ("FrameRate");
		// With no saved rate GetInt returns 0 and the first option, 30, is shown; this only sets
		// the label and does not apply a rate.
		frameDropdown.showText.text = frame == 0 ? frames [0].ToString () : frame.ToString ();
	}

	void InitResolution ()
	{
		foreach (string item in DEF.ResolutionNames) {
			resolutionDropdown.AddItem (item, RefreshResolution);
		}
		int height = PlayerPrefs.GetInt ("ResolutionHeight");
		int width = PlayerPrefs.GetInt ("ResolutionWidth");
		var value = string.Empty;
		// A saved height of 0 means no resolution has been chosen yet, so the current screen size
		// is shown and saved.
		if (height == 0) {
			value = Screen.width + "x" + Screen.height;
			PlayerPrefs.SetInt ("ResolutionHeight", Screen.height);
			PlayerPrefs.SetInt ("ResolutionWidth", Screen.width);
		} else {
			value = width + "x" + height;
		}
		resolutionDropdown.showText.text = value;
	}

	void InitAudio (Slider slider, AudioSource source, string saveName)
	{
		// The slider starts at the source's current volume, so it matches whatever was applied
		// earlier.
		slider.value = source.volume;
		slider.onValueChanged.AddListener ((float value) =>
		{
			//只用来，保存数据修改音量，声音之前定义的时候已经绑定过这个东西了
			source.volume = slider.value;
			PlayerPrefs.SetFloat (saveName, slider.value);
		});
	}

	IEnumerator loadscenEnumerator ()
	{
		return null;
	}

	// Use this for initialization
	void Awake ()
	{
		mImages = UI.GetImage (transform);

		voiceSlider = transform.Find ("VoiceSlider").GetComponent<Slider> ();
		bgmSlider = transform.Find ("BGMSlider").GetComponent<Slider> ();
		audioSource = audio_manager.InstanceAudioManager.audioSource;
		bgmSource = audio_manager.InstanceAudioManager.bgmSource;
		is_window = transform.Find ("is_window").GetComponent<Toggle> ();

		resolutionDropdown = transform.Find ("Resolution").GetComponent<DropdownGrid> ();
		frameDropdown = transform.Find ("Frame").GetComponent<DropdownGrid> ();

		// The mask hides the code image, one icon shows it and another opens a web page.
		EventTriggerListener.Get (mImages ["Mask"].gameObject).onClick = (GameObject go) =>
		{
			mImages ["Code"].gameObject.SetActive (false);
		};

		EventTriggerListener.Get (mImages ["Wechat"].gameObject).onClick = (GameObject go) =>
		{
			mImages ["Code"].gameObject.SetActive (true);
		};

		EventTriggerListener.Get (mImages ["Weibo"].gameObject).onClick = (GameObject go) =>
		{
			Application.OpenURL ("https://weibo.com/examplestudio");
		};
	}

	void RefreshResolution (GameObject go)
	{
		// The index is taken after the first underscore in the item name, for example item_2 gives
		// 2, which picks DEF.ResolutionNames[2] and its size from DEF.Resolutions; a name without
		// an underscore throws.
		int index = int.Parse (go.name.Split ('_') [1]);
		var resolution = DEF.Resolutions [DEF.ResolutionNames [index]];
		// Full screen is passed as the opposite of the window toggle, so changing the resolution
		// keeps the current mode.
		Screen.SetResolution (resolution.width, resolution.height, !is_window.isOn);
		PlayerPrefs.SetInt ("ResolutionHeight", resolution.height);
		PlayerPrefs.SetInt ("ResolutionWidth", resolution.width);
	}

	void RefreshFrame (GameObject go)
	{
		int index = int.Parse (go.name.Split ('_') [1]);
		int frame = frames [index];
		// Applies the target frame rate and saves the same value in one step; for example index 1
		// gives 60.
		PlayerPrefs.SetInt ("FrameRate", Application.targetFrameRate = frame);
	}

	// Use this for initialization
	void Start ()
	{
		init ();
		//关闭界面
		transform.gameObject.transform.Find ("close").GetComponent<Button> ().onClick.AddListener (() =>
		{
			Destroy (gameObject);
		});
		//回到主界面
		if (transform.Find ("back_main") != null) {
			transform.gameObject.transform.Find ("back_main").GetComponent<Button> ().onClick.AddListener (() =>
			{
				// The main menu loads asynchronously, and the panel stack is replaced with an
				// empty one so no old panels carry over.
				SceneManager.LoadSceneAsync ("main_menu");
				Resources.UnloadUnusedAssets ();
				UIManager.instance.panelStack = new Stack<BasePanel> ();
			});
		}
	}
}

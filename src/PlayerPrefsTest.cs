/*
 * An on-screen PlayerPrefs check. One input writes and saves three fixed keys, the other reads
 * them back, and OnGUI shows a status line with the loaded values.
 */
using UnityEngine;

public class PlayerPrefsTest : MonoBehaviour
{
	private int intKeyTest;
	
	private float floatKeyTest;
	
	private string stringKeyTest;
	
	private string status = "Ready";
    
    private SWMDInput input;

	private void Start()
	{
        input = new SWMDInput();
	}

	private void Update()
	{
		// Writing happens on TabLeft's WasPressed. TabRight is tested directly instead, so reading
		// repeats on every frame that it tests true.
		if (input.TabLeft.WasPressed)
		{
			SetPlayerPrefs();
		}
		if (input.TabRight)
		{
			GetPlayerPrefs();
		}
	}

	private void SetPlayerPrefs()
	{
		this.status = "Set Player Prefs..";
		PlayerPrefs.SetInt("intKeyTest", 99);
		PlayerPrefs.SetFloat("floatKeyTest", 123.45f);
		PlayerPrefs.SetString("stringKeyTest", "hello world");
		PlayerPrefs.Save();
		this.status = "Set Player Prefs.";
	}

	private void GetPlayerPrefs()
	{
		this.status = "Getting Player Prefs..";
		// These defaults mark missing keys: 0, -1 and "NOT FOUND" show when nothing has been saved
		// yet.
		this.intKeyTest = PlayerPrefs.GetInt("intKeyTest", 0);
		this.floatKeyTest = PlayerPrefs.GetFloat("floatKeyTest", -1f);
		this.stringKeyTest = PlayerPrefs.GetString("stringKeyTest", "NOT FOUND");
		this.status = "Got Player Prefs.";
	}

	private void OnGUI()
	{
		GUILayout.Label("Status: " + this.status, new GUILayoutOption[0]);
		GUILayout.Label("intKeyTest: " + this.intKeyTest, new GUILayoutOption[0]);
		GUILayout.Label("floatKeyTest: " + this.floatKeyTest, new GUILayoutOption[0]);
		GUILayout.Label("stringKeyTest: " + this.stringKeyTest, new GUILayoutOption[0]);
	}
}

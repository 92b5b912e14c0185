/*
 * Fans a colour or renderer visibility out to a list of tk2d sprites and reads the colour back
 * from the first one. Validation reports each null entry by its index.
 */
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

public class SpriteMaster : PVMonoBehaviour {
    public tk2dSprite[] underlings;

    protected override void OnValidation(OperationResultHandler pResultHandler) {
        for (int i = 0; i < underlings.Length; i++) {
            if (underlings[i] == null) {
                pResultHandler(new OperationResultMessage { 
                    success = false, source = this, message = string.Format("underlings[{0}] is null", i)
                });
            }
        }
    }

    public Color GetColor() {
        // Returns white when the list is empty or its first entry is null; other entries are not
        // consulted.
        if (underlings.Length > 0 && underlings[0] != null) {
            return underlings[0].color;
        }
        return Color.white;
    }
    public void SetColor(Color value) {
        for (int i = 0; i < underlings.Length; i++) {
            underlings[i].color = value;
        }
    }

	public void SetActive(bool activate) {
		for (int i = 0; i < underlings.Length; i++) {
            underlings[i].GetComponent<Renderer>().enabled = activate;
		}
	}
}

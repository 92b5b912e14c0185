/*
 * A default button carrying a life amount, which is one unless set otherwise.
 */
using UnityEngine;

public class GainLifeButton : DefaultButton {
    public int lifeToGain = 1;
}

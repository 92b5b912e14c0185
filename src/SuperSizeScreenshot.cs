/*
 * Saves a screenshot at four times the screen resolution each time X is released. File names
 * combine a random per-session seed, a running counter and an aspect label.
 */
using UnityEngine;

public class SuperSizeScreenshot : MonoBehaviour {

private int supersizeFactor = 4;

private int number;
private int seed;
private string screenshotName = "Empty";
private string picfolder = "SuperSize/";

//Set resolution
private string resolution;  
private float width;
private float height;
private float aspect;

void Start () {
    seed = Random.Range(0, 10000);

    //test right screen size;
    width = Screen.width;
    height = Screen.height;
    aspect = width/height;

    // The aspect is measured once in Start, so resizing later keeps the old label. For example,
    // 1920x1080 gives 1.78 (Widescreen), 1024x768 gives 1.33 (FourThirds), and 2.0 or above is
    // BAD.
    if(aspect>=1.6f && aspect<2f)
        resolution = "Widescreen";
    else if(aspect>1f && aspect<1.6f)
        resolution = "FourThirds";
    else
        resolution = "BAD";
}

void Update(){
    if (Input.GetKeyUp(KeyCode.X)) 
    {           
        Debug.Log("TOOK " + resolution + " SCREENSHOT");
        screenshotName = picfolder + "Screenshot_" + seed +"_"+ number + "_" + resolution + ".png";
        Application.CaptureScreenshot(screenshotName, supersizeFactor);
        number++;
    }
}
}

/*
 * Unity component with two inspector-set string fields; its method opens the given URL through
 * Application.OpenURL.
 */
using UnityEngine;

public class ITunesTD : MonoBehaviour {
    #region private NOT PUBLIC
    [SerializeField] private string tdProgramId ;
    [SerializeField] private string tdAffiliateId;
    #endregion

    public void OpenUrlWithTradeDoubler(string itunesURL, string userValue0="", string userValue1="") {
        Application.OpenURL(itunesURL);
    }
}

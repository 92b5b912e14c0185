/*
 * Shows this object only if its language matches the selected language, checked once at Start, not
 * on later changes.
 */
using UnityEngine;


namespace RenvaTra.Globalization
{
    public class GlobalizedGameObject : MonoBehaviour
    {
        #region Data (Consider as serialized)
        public Globalizer.Language language;
        #endregion


        #region Monomethods

        void Start()
        {
            this.gameObject.SetActive(language == Globalizer.selectedLanguage);
        }

        #endregion
    }
}

/*
 * Fills the sibling tk2dTextMesh with the string stored under key for the selected language.
 * SetLanguageDatabase must supply the StringDatabase first. After that, validation (with a result
 * handler) or ApplyAllContexts (without one) runs the lookup. Each used language's value goes
 * through a ChevronTokenParser that calls OnStringDataToken for every token. Empty results are
 * reported, and only the selected language's text is written.
 */
using UnityEngine;
using RenvaTra.StoryTellers;

using RenvaTra.InCommon;
using RenvaTra.Views;
using RenvaTra.Globalization;
using RenvaTra.ProgrammableValidation;

[RequireComponent(typeof(tk2dTextMesh))]
public class Globalizedtk2dTextMesh : PVMonoBehaviour, IApplyContextsReciever, ILanguageContextReciever
{
	#region Data (Consider as private)
    ChevronTokenParser parser;
	StringDatabase stringDatabase;
	#endregion

	#region Data (Consider as serialized)
    public string key;
	#endregion

    #region Monomethods
    protected override void OnValidation (OperationResultHandler pOperationResultHandler)
    {
        ApplyLocalizedText(pOperationResultHandler);
    }
    #endregion


    public void SetLanguageDatabase(StringDatabase pDatabase)
    {
        stringDatabase = pDatabase;
    }

    public void ApplyAllContexts()
    {
        ApplyLocalizedText(null);
    }

    private void ApplyLocalizedText(OperationResultHandler pOperationResultHandler)
    {
        // Until SetLanguageDatabase supplies a database, both validation and ApplyAllContexts
        // leave the text unchanged.
        if (stringDatabase == null)
        {
            return;
        }
        tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();

        // Validation passes a handler, so a missing key is reported as a failed assertion.
        // ApplyAllContexts passes null and gets log warnings instead.
        if (pOperationResultHandler != null)
        {
            if (AssertNotNull(stringDatabase, "stringDatabase"))
            {
                // A fresh parser is built on each call and OnStringDataToken is subscribed to it,
                // so subscriptions never pile up on a shared instance.
                parser = new ChevronTokenParser();
                parser.onChevronToken += OnStringDataToken;
                // Every used language is looked up, so a missing translation is reported even for
                // a language that is not shown. Only the selected language's value reaches the
                // mesh.
                Globalizer.usedLanguages.ForEach(p =>
                    {
                        string value = stringDatabase.GetFirstMatch(key, p);
                        var tokens = parser.CreateTokens(value);
                        value = parser.GetString(tokens);
                        if (AssertTrue(!string.IsNullOrEmpty(value), string.Format("key {0} does not exist in language {1}", key, p)))
                        {
                            if (p == Globalizer.selectedLanguage)
                            {
                                textMesh.text = value;
                            }
                        }
                    });
            }

        }
        else
        {
            if (stringDatabase == null)
            {
                Debug.LogWarning("stringDatabase is null ;_;");
                return;
            }
            parser = new ChevronTokenParser();
            parser.onChevronToken += OnStringDataToken;
            Globalizer.usedLanguages.ForEach(p =>
                {
                    string value = stringDatabase.GetFirstMatch(key, p);
                    var tokens = parser.CreateTokens(value);
                    value = parser.GetString(tokens);
                    if (string.IsNullOrEmpty(value))
                    {
                        Debug.LogWarning(string.Format("{0} reqested key {1} does not exist in language {2}", name, key, p));
                    }
                    else
                    {
                        if (p == Globalizer.selectedLanguage)
                        {
                            textMesh.text = value;
                        }
                    }

                });
        }
    }

    /// <summary>
    /// Replaces a token whose key is "b" with a line break and any other token with a null
    /// character. Subclasses can override this to handle more token keys.
    /// </summary>
    protected virtual string OnStringDataToken(IChevronToken pToken)
    {
        if (pToken.key == "b")
        {
            return "\n";
        }

        return "\0";
    }
}

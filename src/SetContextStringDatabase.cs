/*
 * On Awake, hands the assigned string database to every component under this object, inactive ones
 * included, that implements ILanguageContextReciever.
 */
using UnityEngine;

using RenvaTra.Views;
using RenvaTra.Globalization;
using RenvaTra.InCommon;

public class SetContextStringDatabase : MonoBehaviour {
    [SerializeField]
    private StringDatabase stringDatabase;

    void Awake() {
        var recievers = GetComponentsInChildren<MonoBehaviour>( true ).FindAll( p => p is ILanguageContextReciever );
        foreach ( MonoBehaviour eachMonoBehaviour in recievers ) {
            ( eachMonoBehaviour as ILanguageContextReciever ).SetLanguageDatabase( stringDatabase );
        }
    }
}

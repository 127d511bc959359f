/*
 * Abstract panel contract, with a Show and a Hide method that subclasses implement.
 */
using UnityEngine;


public abstract class Stage : MonoBehaviour
{
    public abstract void Show(bool doAlphas = false);
    public abstract void Hide(Stage stage, bool doAlpha = false);
}

/*
 * Shows the Android delete button only for user images and wires the click callback to it. Calling
 * Init twice adds the callback twice, and Dispose clears every click handler on that button, not
 * only this one.
 */
using UnityEngine;

public class ButtonDeleteMyImagesPicture : MonoBehaviour {

    [SerializeField]
    private GameObject btnAndroid;

    [SerializeField]
    private GameObject btnIos;

    private GameObject activeBtnGO;

    public void Init(bool isMyImages, UIEventListener.VoidDelegate callback)
    {
        if (!isMyImages) return;
        activeBtnGO = btnAndroid;
        gameObject.SetActive(true);
        activeBtnGO.SetActive(true);
        UIEventListener.Get(activeBtnGO).onClick += callback;   
    }

    public void Dispose()
    {
        if (activeBtnGO == null) return;
        UIEventListener.Get(activeBtnGO).onClick = null;
    }
}

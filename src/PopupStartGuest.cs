using UnityEngine;

public class PopupStartGuest : BCLayer_Ann {

    public UILabel labelLogin;

    public UIButton btLogin;

    const string textGoogle = "구글로 시작";
    const string textICloud = "iCloud로 시작";

    const string imageNameGoogle = "login_btn_4";
    const string imageNameICloud = "login_btn_5";

    void Start()
    {
        string _text = "";
        string _imageName = "";

#if UNITY_EDITOR || UNITY_ANDROID
        _text = textGoogle;
        _imageName = imageNameGoogle;
#elif UNITY_IOS || UNITY_IPHONE
        _text = textGoogle;

        _imageName = imageNameGoogle;
#endif

        labelLogin.text = _text;
        Sprite image = Resources.Load<Sprite>(string.Format("Image/ForScene/Main/{0}", _imageName));
        btLogin.normalSprite2D = image;
    }
}

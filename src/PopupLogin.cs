using UnityEngine;

public class PopupLogin : BCLayer_Ann {

    public UIButton btImage;
    public UILabel labelLogin;

    const string textGoogle = "구글 계정으로 로그인";
    const string textICloud = "iCloud로 시작하기";

    const string imageNameGoogle = "login_btn_1";
    const string imageNameICloud = "login_btn_2";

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
        btImage.normalSprite2D = image;
    }
}

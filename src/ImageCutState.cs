// Names are animation clip suffixes ("{action}_OPEN", "IllustUIAni_CLOSE").
public enum ImageCutState {
	OPEN,
	CLOSE
}

// Test.mResultObjs is indexed by value.
public enum ResultType {
	COMPLETE,
	FAIL
}

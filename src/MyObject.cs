/// <summary>
/// Holds an integer and a name, which only the two-argument constructor sets.
/// </summary>
public class MyObject
{
    public int Test;
    public MyObject()
    {

    }
    public MyObject(int i,string s)
    {
        Test = i;
        Name = s;
    }

    public string Name { get; private set; }
}

/// <summary>
/// A bet race difficulty: the prizes for the first three places.
/// </summary>
public class DifficultLevel
{
    public int FirstPrize;
    public int SecondPrize;
    public int ThirdPrize;
}

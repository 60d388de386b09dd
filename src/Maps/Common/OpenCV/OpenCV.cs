namespace Maps.Common.OpenCV
{
    public class OpenCV
    {
    }
}

namespace Maps.Plugins.Services
{
    public class TranslationService
    {
    }
}

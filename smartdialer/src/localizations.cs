/*
 * Every localization instance returns the same AppResources object, which is created once for the
 * whole class.
 */
namespace smartdialer.locals
{
    public class localization
    {
        public localization() { }

        private static AppResources localizedresources = new AppResources();

        public AppResources Localizedresources
        {
            get
            {
                return localizedresources;
            }
        }
    }
}

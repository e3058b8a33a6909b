/*
 * Gives the compiled loader its platform Facebook implementation by fetching the IOSFacebook
 * component, creating one when none exists.
 */
namespace Facebook
{
    public class IOSFacebookLoader : global::FB.CompiledFacebookLoader
    {
        public IOSFacebookLoader()
        {
        }

        protected override IFacebook fb
        {
            get
            {
                return FBComponentFactory.GetComponent<IOSFacebook>(IfNotExist.AddNew);
            }
        }
    }
}

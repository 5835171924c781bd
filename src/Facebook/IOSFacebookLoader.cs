/*
 * Facebook loader whose facebook implementation is the iOS component taken from the component
 * factory.
 */
using UnityEngine;
using Facebook;
namespace Facebook {
    public class IOSFacebookLoader : global::FB.CompiledFacebookLoader {
        protected override IFacebook fb { get { return FBComponentFactory.GetComponent<IOSFacebook>(); } }
    }
}

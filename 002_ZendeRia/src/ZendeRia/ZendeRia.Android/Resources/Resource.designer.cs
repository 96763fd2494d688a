#pragma warning disable 1591

namespace ZendeRia.Droid {
	
	
	/// <summary>
	///  Fall back classes in case we can't parse the ResourceDesigner during build
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}

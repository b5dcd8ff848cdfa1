using System.Drawing;

namespace PrisatiaSupport;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
internal class Resources2
{
	private static global::System.Resources.ResourceManager resourceMan;

	private static global::System.Globalization.CultureInfo resourceCulture;

	internal static global::System.Resources.ResourceManager ResourceManager
	{
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		get
		{
			if (resourceMan == null)
			{
				resourceMan = new global::System.Resources.ResourceManager("PrisatiaSupport.Resources2", typeof(Resources2).Assembly);
			}
			return resourceMan;
		}
	}

	[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
	internal static global::System.Globalization.CultureInfo Culture
	{
		get
		{
			return resourceCulture;
		}
		set
		{
			resourceCulture = value;
		}
	}

	internal static global::System.Drawing.Icon PrisatiaLogo()
	{
		return (global::System.Drawing.Icon)ResourceManager.GetObject("prisatiaLogo", resourceCulture);
	}

	internal Resources2()
	{
	}
}

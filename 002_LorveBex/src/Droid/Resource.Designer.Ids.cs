#pragma warning disable 1591
// The rest of Resource.Designer.cs that the Android build generates from the app's resources: the ids 002 names
// (drawables in 0x7f07xxxx beside the two the renderers give as numbers, 2131165568 and 2131165574).

namespace LorveBex.Droid
{
	
	
	public partial class Resource
	{
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7F070181
			public const int IconSmaller = 2131165569;
			
			// aapt resource value: 0x7F070182
			public const int lineDisableEditText = 2131165570;
			
			// aapt resource value: 0x7F070183
			public const int lineMandatoryField = 2131165571;
			
			// aapt resource value: 0x7F070184
			public const int lineMandatoryField_data = 2131165572;
			
			// aapt resource value: 0x7F070185
			public const int lineMandatoryField_edit = 2131165573;
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7F080001
			public const int AppLayout = 2131230721;
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7F0C0001
			public const int dialog = 2131492865;
		}
	}
}
#pragma warning restore 1591

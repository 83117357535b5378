using System.ComponentModel;

namespace LorveBex.Models
{
	/// <summary>
	/// Base of the list item view models: raises PropertyChanged for a bound row.
	/// </summary>
	public class BaseViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}

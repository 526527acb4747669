using System.Windows;

namespace ItemRT_Editor {
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application {
		// Runs before Main, where LibZ's injected start would run.
		static App() {
			LibZ.Injected.LibZInitializer.Initialize();
		}
	}
}

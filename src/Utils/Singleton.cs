namespace Utils{
	/// <summary>
	/// A generic singleton implementation.
	/// Default inherit upon a class.
	/// Instance will be created the first time its accessed, so it's
	/// unusable until acessed once. 
	/// </summary> 
	///  
	/// <typeparam name="T">The Class type</typeparam>
	public class Singleton<T> where T : new() {
		private static T instance;

		public static T get{
			get{
				// The instance is created on the first read and reused for every later read.
				if(instance == null) {
					instance = new T();
				}
				return instance;
			}
		}
	}
}

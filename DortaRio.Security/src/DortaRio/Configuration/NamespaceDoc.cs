namespace DortaRio.Configuration
{
	/// <summary>
	/// Namespace contains all configuration & initialization related utilities.
	/// </summary>
	public class NamespaceDoc
	{
		/// <summary>
		/// The private constructor means the class cannot be created from outside. It only carries
		/// the namespace summary.
		/// </summary>
		private NamespaceDoc()
		{}
	}
}

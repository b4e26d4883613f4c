using System;

namespace WeldeLia.Androids.Model
{
	/// <summary>
	/// Base of the models and helpers used in using blocks. It holds no data, so the XML that
	/// XmlSerializer writes for the models is unchanged.
	/// </summary>
	public class BaseClass : IDisposable
	{
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public virtual void Dispose(bool disposing)
		{
		}
	}
}

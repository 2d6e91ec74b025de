/*
 * Id and name pair whose ToString returns Nazev, so lists display the name.
 */
namespace WebSpis.Api
{
	public class AddInACResp
	{
		public int Id
		{
			get;
			set;
		}

		public string Nazev
		{
			get;
			set;
		}

		public override string ToString()
		{
			return Nazev;
		}
	}
}

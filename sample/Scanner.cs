namespace Calc.Scanning
{
	public partial class Scanner
	{
	}
}

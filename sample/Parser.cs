namespace Calc.Parsing
{
	public partial class Parser
	{
	}
}

// Stands in for ILRuntime's Mono.Cecil PDB reader provider; the app domain hands the symbols to Assembly.Load.
namespace ILRuntime.Mono.Cecil.Pdb
{
    public partial class PdbReaderProvider
    {
    }
}

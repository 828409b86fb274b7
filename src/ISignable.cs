/*
 * Gathers data into a StringBuilder and computes a hash over it.
 */
using System.Text;

public interface ISignable
{
	string CalculateHash();
	StringBuilder GetDataToHash(StringBuilder sb = null);
}

/*
 * Indexer forwards reads and writes to target's variables, converting keys and values to strings.
 */
using System.Collections;


namespace Turbine
{
    public class VarHash : System.Collections.Hashtable
	{
		public override object this[object key]
		{
			get
			{				
				return(target.getVar(key.ToString()));
			}
			set
			{
				target.set_Var(key.ToString(), value.ToString());
			}
		}

		/// <summary>
		/// Must be assigned before any indexing, or it throws.
		/// </summary>
		public Turbine7 target;
	}
}

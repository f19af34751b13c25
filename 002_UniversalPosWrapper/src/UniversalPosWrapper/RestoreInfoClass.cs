/*
 * Records the origin and restore table and party numbers for one restore and whether it was
 * remapped; IsRestored starts false.
 */
namespace UniversalPosWrapper
{
    public class RestoreInfoClass
    {
	    public int OriginTable;
	    public int OriginParty;
	    public int RestoreTable;
	    public int RestoreParty;
	    public bool IsRestored;
	    public bool IsRemapped;

	    public RestoreInfoClass(int OT,int OP,int RT,int RP, bool Remapped)
	    {
		    OriginTable = OT;
		    OriginParty = OP;
		    RestoreTable = RT;
		    RestoreParty = RP;
		    IsRemapped = Remapped;

		    IsRestored = false;
	    }
    }

}

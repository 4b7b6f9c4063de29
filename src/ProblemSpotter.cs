using System.Collections.Generic;
using System.Windows.Forms;

static class ProblemSpotter {

    internal static void SetupProblemLookup(Dictionary<CanSpot, TextSpotInfo> lookup)
    {
        // Dictionary.Add throws ArgumentException for a key already present. The dictionary passed
        // in must not already hold any of these kinds, and calling this twice on one dictionary
        // fails.
        lookup.Add(CanSpot.ClassFieldInitialization,
        new TextSpotInfo("Native C++ only allows initialization of static const integral fields in their declarations:", SpotType.ToDo,
        true,
        false));

        // Application.ProductName is read when this method runs, and the name becomes part of the
        // stored message text.
        lookup.Add(CanSpot.UnknownArraySize,
        new TextSpotInfo("Since the array size is not known in this declaration, "
        + Application.ProductName + " has converted this array to a pointer.  " +
        "You will need to call 'delete[]' where appropriate:", 
        SpotType.Warning,
        true,
        true));

        lookup.Add(CanSpot.Finalizer,
        new TextSpotInfo("Unlike " + CodeStrings.C_Sharp + ", there is no automatic call to this finalizer method in native C++:",
        SpotType.Warning,
        true,
        false));

        lookup.Add(CanSpot.VarArgs,
        new TextSpotInfo("Use 'va_start', 'va_arg', and 'va_end' to access the parameter array within this method:",
        SpotType.ToDo,
        true,
        true));

        lookup.Add(CanSpot.NoEquivalentToGenericConstraints,
        new TextSpotInfo("There is no native C++ template equivalent to generic constraints:",
        SpotType.ToDo,
        true,
        false));

        lookup.Add(CanSpot.NoEquivalentToFinallyClause,
        new TextSpotInfo("There is no native C++ equivalent to the exception 'finally' clause:",
        SpotType.ToDo,
        true,
        false));

        lookup.Add(CanSpot.CantUseSharedThisPointerInConstructor,
        new TextSpotInfo("You cannot use 'shared_from_this' in a constructor:",
        SpotType.ToDo,
        true,
        false));

        lookup.Add(CanSpot.MemoryAllocationDelete,
        new TextSpotInfo(Application.ProductName + " converted the original 'null' assignment to a call " +
        "to 'delete', but you should review memory allocation of all " +
        "pointer variables in the converted code:",
        SpotType.Warning,
        true,
        false));
    }
}

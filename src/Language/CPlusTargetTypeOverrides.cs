/*
 * Keeps a shared in-memory list of per-type overrides for the C++ output, each a fully qualified
 * type name with three flags, and moves it between a string list in the settings, a DataGridView
 * editor and name lookups. The static constructor loads the list from settings once. Load parses
 * entries of the form name@bool@bool@bool. SetupGrid must run before FillGrid so that columns 0 to
 * 3 exist. Save rebuilds both the list and the settings strings from the grid rows, and
 * IsAllocatedOnStack reads the same list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DpiSetting = CSharpToVBConverter.Entity.Enums.DpiSetting;

namespace Language
{
    /// <summary>
    /// One override entry. Its three flags are stored as given, and only AllocateOnStack is read by
    /// a lookup in this code.
    /// </summary>
    class TypeOverride
    {
        internal string TypeName;
        internal bool AllocateOnStack, ConstNonRefParameters, AlwaysReferenceParameters;

        internal TypeOverride(string type_name, bool allocate_on_stack, bool const_non_ref_parameters, bool always_reference_parameters)
        {
            TypeName = type_name;
            AllocateOnStack = allocate_on_stack;
            ConstNonRefParameters = const_non_ref_parameters;
            AlwaysReferenceParameters = always_reference_parameters;
        }
    }

    static class TypeOverrides
    {
        internal static List<TypeOverride> Overrides;

        #region Public Constructors and Internal Methods
        static TypeOverrides()
        {
            Overrides = new List<TypeOverride>();
            Load();
        }

        /// <summary>
        /// Clears the list first, so a second call replaces the entries instead of appending to
        /// them. Each settings string is split on '@' into exactly four parts or skipped silently;
        /// for example "Ns.Point@true@false@false" yields an entry with AllocateOnStack true and
        /// the other two flags false. A part that Convert.ToBoolean cannot parse raises a
        /// FormatException.
        /// </summary>
        internal static void Load()
        {
            Overrides.Clear();
            string[] sets;
            foreach (string type_set in DorbevoSettings.CPlusTargetTypeOverridesList)
            {
                sets = type_set.Split('@');
                if (sets.Length == 4)
                    Add(new TypeOverride(sets[0], Convert.ToBoolean(sets[1]), Convert.ToBoolean(sets[2]), Convert.ToBoolean(sets[3])));
            }
        }

        internal static void Add(TypeOverride type_override)
        {
            Overrides.Add(type_override);
        }

        /// <summary>
        /// Users cannot add or delete rows in the grid, so its row count is fixed by FillGrid.
        /// Column 0 holds the type name and columns 1 to 3 hold the flags, in the same order that
        /// FillGrid, SetRowDefaults and Save index them.
        /// </summary>
        internal static void SetupGrid(DataGridView grid)
        {
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            grid.MultiSelect = false;
            grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            grid.ColumnHeadersDefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            grid.RowHeadersVisible = false;
            grid.EditMode = DataGridViewEditMode.EditOnKeystroke;
            CommonUtilities.AddTextBoxColumn(grid, "Fully qualified type", 150, 100, false);
            // Only the check-box column widths depend on this value: DPIRegular gets 100, 190 and
            // 225, and any other value gets the wider 120, 240 and 300.
            switch (_g20._g24)
            {
                case DpiSetting.DPIRegular:
                    CommonUtilities.AddCheckBoxColumn(grid, "Allocate on stack", 100);
                    CommonUtilities.AddCheckBoxColumn(grid, "Non-ref parameters of type are 'const'", 190);
                    CommonUtilities.AddCheckBoxColumn(grid, "Parameters are always reference parameters", 225);
                    break;
                default:
                    CommonUtilities.AddCheckBoxColumn(grid, "Allocate on stack", 120);
                    CommonUtilities.AddCheckBoxColumn(grid, "Non-ref parameters of type are 'const'", 240);
                    CommonUtilities.AddCheckBoxColumn(grid, "Parameters are always reference parameters", 300);
                    break;
            }
        }

        /// <summary>
        /// Adds one row per override, so row i mirrors Overrides[i]. When the list is empty, a
        /// single blank row is added with all flags false so that Save can read bool values from
        /// it.
        /// </summary>
        internal static void FillGrid(DataGridView grid)
        {
            List<TypeOverride> types = Overrides;
            for (int i = 0; i < types.Count; i++)
            {
                grid.Rows.Add();
                grid[0, i].Value = types[i].TypeName;
                grid[1, i].Value = types[i].AllocateOnStack;
                grid[2, i].Value = types[i].ConstNonRefParameters;
                grid[3, i].Value = types[i].AlwaysReferenceParameters;
            }
            if (grid.Rows.Count == 0)
            {
                grid.Rows.Add(1);
                SetRowDefaults(grid, 0);
            }
        }

        /// <summary>
        /// The flags are set to false rather than left null because Save casts each flag cell
        /// straight to bool.
        /// </summary>
        internal static void SetRowDefaults(DataGridView grid, int row)
        {
            grid[1, row].Value = false;
            grid[2, row].Value = false;
            grid[3, row].Value = false;
        }

        /// <summary>
        /// Rebuilds the list from the grid, then the settings strings from the list. Rows whose
        /// type cell is null or empty are dropped, so the blank row that FillGrid adds never
        /// produces an entry.
        /// </summary>
        internal static void Save(DataGridView grid)
        {
            Overrides.Clear();
            object type_value;
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                type_value = grid[0, i].Value;
                if (type_value != null
                    && type_value.ToString().Length > 0)
                {
                    bool allocate_on_stack = (bool)grid[1, i].Value;
                    bool const_non_ref_parameters = (bool)grid[2, i].Value;
                    bool always_reference_parameters = (bool)grid[3, i].Value;
                    Add(new TypeOverride(type_value.ToString(), allocate_on_stack, const_non_ref_parameters, always_reference_parameters));
                }
            }
            DorbevoSettings.CPlusTargetTypeOverridesList.Clear();
            for (int i = 0; i < Overrides.Count; i++)
            {
                // The booleans are lowercased into the same format that Load parses; for example,
                // TypeName "A.B" with flags true, false, false becomes "A.B@true@false@false".
                string final = Overrides[i].TypeName + "@" + Overrides[i].AllocateOnStack.ToString().ToLower()
                    + "@" + Overrides[i].ConstNonRefParameters.ToString().ToLower()
                    + "@" + Overrides[i].AlwaysReferenceParameters.ToString().ToLower();
                DorbevoSettings.CPlusTargetTypeOverridesList.Add(final);
            }
        }

        /// <summary>
        /// Returns the AllocateOnStack flag of the first matching override, or false when none
        /// matches. An exact name match always counts. The looser NameMatching.CompareNames check
        /// is tried only when the stored name contains a dot. A duplicate entry after the first
        /// match is never reached.
        /// </summary>
        internal static bool IsAllocatedOnStack(string type_name)
        {
            foreach (TypeOverride types_set in Overrides)
                if (types_set.TypeName == type_name
                    || (OrdinalStringExtensions.IndexOfChar(types_set.TypeName, '.') > -1
                    && NameMatching.CompareNames(type_name, types_set.TypeName)))
                    return types_set.AllocateOnStack;
            return false;
        }
        #endregion
    }
}

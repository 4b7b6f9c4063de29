/*
 * Records which C++ headers a converted output needs by scanning generated lines for standard and
 * Boost names. Each call to CheckLine tests one line and raises flags on the shared NeededIncludes
 * instance; within this class flags only go from false to true, so results build up across every
 * line passed in. Several checks depend on global ConversionOptions, so the same text can raise
 * different flags under different settings.
 */
namespace CS_To_CPP
{
    using System;
    using System.Linq;

    /// <summary>
    /// Holds one flag per header or helper, usable once a whole output has been scanned.
    /// </summary>
    internal class NeededIncludes
    {
        /// <summary>
        /// Each flag starts false and CheckLine never clears it, so a single match anywhere keeps
        /// it set.
        /// </summary>
        public bool NeedsString;
        public bool NeedsMap;
        public bool NeedsUnorderedMap;
        public bool NeedsVector;
        public bool NeedsList;
        public bool NeedsDeque;
        public bool NeedsStack;
        public bool NeedsSet;
        public bool NeedsQueue;
        public bool NeedsUnorderedSet;
        public bool NeedsFunctional;
        public bool NeedsCmath;
        public bool NeedsLimits;
        /// <summary>
        /// CheckLine never sets NeedsCmath, NeedsLimits, NeedsStringHelper,
        /// NeedsFloatingPointHelper, NeedsExceptionHelper, NeedsVectorHelper or
        /// NeedsRectangularVectors; they are public, so other code can set them.
        /// </summary>
        public bool NeedsStringHelper;
        public bool NeedsFloatingPointHelper;
        public bool NeedsTchar;
        public bool NeedsAny;
        public bool NeedsTypeInfo;
        public bool NeedsBoostOptional;
        public bool NeedsStdOptional;
        public bool NeedsMemory;
        public bool NeedsExceptionHelper;
        public bool NeedsVectorHelper;
        public bool NeedsRectangularVectors;
        public bool NeedsUtility;
        public bool NeedsTuple;
        public bool NeedsBoostThread;
        public bool NeedsMutex;
        /// <summary>
        /// Each test first checks its flag so that a search is skipped once the header is known to
        /// be needed.
        /// </summary>
        internal void CheckLine(string line)
        {
            // With the array wrapper option on, an array< name also counts as needing the vector
            // header.
            if (!NeedsVector && ConversionOptions.UseArrayWrapper && StringSearch.FindQualifiedName(line, "array<", 0, false, true, false) > -1)
                NeedsVector = true;
            if (!NeedsString && StringSearch.FindQualifiedName(line, "std::wstring", 0, false, true, false) > -1)
                NeedsString = true;
            if (!NeedsMap && StringSearch.FindQualifiedName(line, "std::map", 0, false, true, false) > -1)
                NeedsMap = true;
            if (!NeedsUnorderedMap && StringSearch.FindQualifiedName(line, "std::unordered_map", 0, false, true, false) > -1)
                NeedsUnorderedMap = true;
            if (!NeedsVector && StringSearch.FindQualifiedName(line, "std::vector", 0, false, true, false) > -1)
                NeedsVector = true;
            if (!NeedsList && StringSearch.FindQualifiedName(line, "std::list", 0, false, true, false) > -1)
                NeedsList = true;
            if (!NeedsDeque && StringSearch.FindQualifiedName(line, "std::deque", 0, false, true, false) > -1)
                NeedsDeque = true;
            if (!NeedsStack && StringSearch.FindQualifiedName(line, "std::stack", 0, false, true, false) > -1)
                NeedsStack = true;
            if (!NeedsSet && StringSearch.FindQualifiedName(line, "std::set", 0, false, true, false) > -1)
                NeedsSet = true;
            if (!NeedsQueue && StringSearch.FindQualifiedName(line, "std::queue", 0, false, true, false) > -1)
                NeedsQueue = true;
            if (!NeedsUnorderedSet && StringSearch.FindQualifiedName(line, "std::unordered_set", 0, false, true, false) > -1)
                NeedsUnorderedSet = true;
            if (!NeedsFunctional && StringSearch.FindQualifiedName(line, "std::function", 0, false, true, false) > -1)
                NeedsFunctional = true;
            // Because && binds tighter than ||, the make_pair search runs even when NeedsUtility
            // is already true; either way a match only sets it to true again.
            if (!NeedsUtility && StringSearch.FindQualifiedName(line, "std::pair", 0, false, true, false) > -1 || StringSearch.FindQualifiedName(line, "std::make_pair", 0, false, true, false) > -1)
                NeedsUtility = true;
            if (!NeedsTuple && StringSearch.FindQualifiedName(line, "std::tuple", 0, false, true, false) > -1 || StringSearch.FindQualifiedName(line, "std::make_tuple", 0, false, true, false) > -1)
                NeedsTuple = true;
            // No name search here: any double quote in the line counts, but only when literals are
            // wrapped in the _T macro style.
            if (!NeedsTchar && line.Contains("\"") && ConversionOptions.StringLiteralStyle == StringLiteralOption.UnderscoreTMacro)
                NeedsTchar = true;
            if (!NeedsTypeInfo && StringSearch.FindQualifiedName(line, "std::type_info", 0, false, true, false) > -1)
                NeedsTypeInfo = true;
            // std::any names are ignored unless the UseStdAny option is on.
            if (!NeedsAny && ConversionOptions.UseStdAny)
            {
                if (StringSearch.FindQualifiedName(line, "std::any", 0, false, true, false) > -1 || StringSearch.FindQualifiedName(line, "std::any_cast", 0, false, true, false) > -1)
                    NeedsAny = true;
            }
            // The lock style picks which mutex name is searched, so at most one of NeedsMutex and
            // NeedsBoostThread can be raised per call.
            if (ConversionOptions.LockStyle == LockOption.StdLockGuard)
            {
                if (!NeedsMutex && StringSearch.FindQualifiedName(line, "std::mutex", 0, false, true, false) > -1)
                    NeedsMutex = true;
            }
            else if (ConversionOptions.LockStyle == LockOption.BoostScopedLock && !NeedsBoostThread && StringSearch.FindQualifiedName(line, "boost::mutex", 0, false, true, false) > -1)
                NeedsBoostThread = true;
            // The Boost and std optional checks are not gated by any option, so both flags can end
            // up set.
            if (!NeedsBoostOptional)
            {
                if (StringSearch.FindQualifiedName(line, "boost::optional", 0, false, true, false) > -1 || StringSearch.FindQualifiedName(line, "boost::none", 0, false, true, false) > -1)
                    NeedsBoostOptional = true;
            }
            if (!NeedsStdOptional)
            {
                if (StringSearch.FindQualifiedName(line, "std::optional", 0, false, true, false) > -1 || StringSearch.FindQualifiedName(line, "std::nullopt", 0, false, true, false) > -1)
                    NeedsStdOptional = true;
            }
            // Smart-pointer names only count when UseSmartPointers is on.
            if (!NeedsMemory && ConversionOptions.UseSmartPointers)
            {
                // A shared_from_this match needs the memory header whatever the pointer style, so
                // it is tested first.
                if (StringSearch.FindIdentifier(line, "shared_from_this", 0, false, true, false) > -1)
                {
                    NeedsMemory = true;
                    // Returning is possible because the rest of CheckLine only searches for more
                    // reasons to set NeedsMemory.
                    return;
                }
                if (ConversionOptions.SmartPointerStyle == SmartPointerOption.StdSmartPtr)
                {
                    if (StringSearch.FindQualifiedName(line, "std::shared_ptr", 0, false, true, false) > -1 || StringSearch.FindQualifiedName(line, "std::make_shared", 0, false, true, false) > -1)
                    {
                        NeedsMemory = true;
                        return;
                    }
                }
                else if (ConversionOptions.SmartPointerStyle == SmartPointerOption.BoostSmartPtr)
                {
                    // The Boost pointer style also raises NeedsMemory, since no separate Boost
                    // pointer flag exists.
                    if (StringSearch.FindQualifiedName(line, "boost::shared_ptr", 0, false, true, false) > -1 || StringSearch.FindQualifiedName(line, "boost::make_shared", 0, false, true, false) > -1)
                        NeedsMemory = true;
                }
            }
        }
    }
}

/*
 * Tracks block nesting depth across a sequence of source lines, one ProcessLine call per line,
 * while following preprocessor conditional branches so that lines in inactive branches leave the
 * depth unchanged. Lines that neither open nor close a block are passed to
 * TrackPreprocessorDirective, which maintains a stack of branch activity. CounterHolder and
 * IndexHolder are plain mutable integer holders.
 */
using System;
using System.Collections.Generic;

class CounterHolder {
    internal int Count;
    internal CounterHolder() {
        Count = 0;
    }
}
class IndexHolder {
    internal int Index;
}
class BlockDepthTracker {
    private int depth = 0;
    /// <summary>
    /// The top entry says whether the innermost conditional branch is active; an empty stack counts
    /// as active.
    /// </summary>
    private Stack<bool> activeBranches = new Stack<bool>();
    private int conditionalDepth=0;
    /// <summary>
    /// Language flags are read once at construction; for Java, directive tracking is skipped
    /// entirely.
    /// </summary>
    private bool isVisualBasic=(App.Copyright_LorriVik_g35 == Copyright_LorriVik_g0.VBCode);
    private bool isJava = (App._g36 == Copyright_LorriVik_g0.JavaCode);
    internal BlockDepthTracker() {
    }
    internal BlockDepthTracker(int initialDepth): this() {
        depth = initialDepth;
    }
    internal int Depth {
        get {
            return depth;
        }
    }
    internal bool ProcessLine(string line, out bool blockClosed) {
        blockClosed = false;
        if (line.Length == 0) {
            return false;
        }
        // Block openings and closings are counted only outside conditionals or inside an active
        // branch.
        if (activeBranches.Count == 0 || activeBranches.Peek()) {
            if (_g564._g573(line)) {
                depth--;
                // Starting at depth 1, one closing line gives depth 0, so blockClosed becomes
                // true.
                if (depth <= 0) {
                    blockClosed = true;
                }
                return true;
            } else {
                if (line == "{" || (_g1401._g1404(line, '{') && !_g1401.Copyright_LorriVik_g1405(line, _g1944._g1947))) {
                    depth++;
                    return true;
                }
            }
        }
        this.TrackPreprocessorDirective(line);
        return false;
    }
    private void TrackPreprocessorDirective(string line) {
        if (isJava) {
            return;
        }
        if (line.Length == 0) {
            return;
        }
        if ((isVisualBasic && _g1401.Copyright_LorriVik_g1405(line, "#If")) || (!isVisualBasic && _g1401.Copyright_LorriVik_g1405(line, "#if"))) {
            conditionalDepth++;
            // A nested conditional inherits the activity of its enclosing branch.
            activeBranches.Push(activeBranches.Count == 0 || activeBranches.Peek());
        } else {
            if ((isVisualBasic && _g1401.Copyright_LorriVik_g1405(line, "#Else")) || (!isVisualBasic && (_g1401.Copyright_LorriVik_g1405(line, "#elif") || _g1401.Copyright_LorriVik_g1405(line, "#else")))) {
                if (activeBranches.Count > 0) {
                    activeBranches.Pop();
                }
                // Each else or elif branch is marked inactive, so only the first branch of a
                // conditional affects depth.
                activeBranches.Push(false);
            } else {
                if ((isVisualBasic && _g1401.Copyright_LorriVik_g1405(line, "#End If")) || (!isVisualBasic && _g1401.Copyright_LorriVik_g1405(line, "#endif"))) {
                    // These guards keep an unmatched end directive from driving the counter
                    // negative or popping an empty stack.
                    if (conditionalDepth > 0) {
                        conditionalDepth--;
                    }
                    if (activeBranches.Count > 0) {
                        activeBranches.Pop();
                    }
                }
            }
        }
    }
}

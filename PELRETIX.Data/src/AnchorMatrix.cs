/*
 * Builds 3-by-3 integer grids of anchor positions from a group letter and an optional
 * slotted-group code, and keeps both grids and both names on the object. getMatrix fills
 * groupAnchorConfiguration from the letter and slottedConfiguration from the code. Only when
 * slotted is already true does it add the second grid into the first through sumMatrix and return
 * that sum; otherwise it returns the letter grid alone. getMatrix reads slotted but never sets it,
 * so a caller must set slotted before calling getMatrix. The constructor runs getMatrix("A", "")
 * while slotted is still false.
 */
namespace PELRETIX.Data
{
    /// <summary>
    /// Anchor Matrix Model: no enums due to dynamic matrix size specification possible in the optimalization algorithms slotted algorithm
    /// </summary>
    public class AnchorMatrix
    {
        /// <summary>
        /// The matrix conceptualized below indicated 3,10,6 anchors
        /// Example Matrix with group A slotted B1
        ///  XXX
        ///  X X
        ///  XXX
        /// 
        /// X X
        /// X X
        /// 
        ///  XX
        /// </summary>
        public int[][] groupAnchorConfiguration{ get; set; }

        /// <summary>
        /// Set by getMatrix to the name exactly as passed, even when that name matches no case and
        /// the grid falls back to group A.
        /// </summary>
        public string groupName { get; set; }

        /// <summary>
        /// Set by getMatrix to the code exactly as passed, even when that code matches no case and
        /// the slotted grid is all zeros.
        /// </summary>
        public string groupslottedName { get; set; }

        /// <summary>
        /// getMatrix reads this to decide whether to add the slotted grid, but never assigns it; on
        /// a new object it is false.
        /// </summary>
        public bool slotted { get; set; }

        /// <summary>
        /// Three rows of three, rebuilt on every getMatrix call; the cases below put only 0, 1 or 2
        /// in it.
        /// </summary>
        public int[][] slottedConfiguration { get; set; }



        /// <summary>
        /// After construction both grids are filled, so neither is null; with slotted false, only
        /// the group A grid comes out.
        /// </summary>
        public AnchorMatrix()
        {
            //default is A
            this.getMatrix("A","");
        }


        /// <summary>
        /// Each call replaces both grids with new arrays, so a grid returned by an earlier call is
        /// not changed by a later one. Example: name "C", slottedGroup "C1" and slotted true give
        /// rows {1,0,1}+{2,0,0} = {3,0,1}, then {0,0,0}, then {3,0,1}. That same array is also left
        /// in groupAnchorConfiguration.
        /// </summary>
        public int[][] getMatrix(string name, string slottedGroup)
        {
            groupName = name;
            groupslottedName = slottedGroup;
            // Outer arrays of length 3; each switch below fills all three rows in every case, so
            // no row is left null.
            this.groupAnchorConfiguration = new int[3][];
            this.slottedConfiguration = new int[3][];


            switch (name)
            {
                case "A":
                    // new int[3] without an initializer is all zeros, so group A is a single 1 in
                    // the centre cell.
                    this.groupAnchorConfiguration[0] = new int[3];
                    this.groupAnchorConfiguration[1] = new int[3] {0,1,0};
                    this.groupAnchorConfiguration[2] = new int[3];
                    break;
                case "B":
                    this.groupAnchorConfiguration[0] = new int[3] { 0, 0, 0 };
                    this.groupAnchorConfiguration[1] = new int[3] { 1, 0, 1 };
                    this.groupAnchorConfiguration[2] = new int[3] { 0, 0, 0 };
                    break;
                case "C":
                    this.groupAnchorConfiguration[0] = new int[3] { 1, 0, 1 };
                    this.groupAnchorConfiguration[1] = new int[3] { 0, 0, 0 };
                    this.groupAnchorConfiguration[2] = new int[3] { 1, 0, 1 };
                    break;
                case "D":
                    this.groupAnchorConfiguration[0] = new int[3] { 0, 0, 0 };
                    this.groupAnchorConfiguration[1] = new int[3] { 1, 1, 1 };
                    this.groupAnchorConfiguration[2] = new int[3] { 0, 0, 0 };
                    break;
                case "E":
                    this.groupAnchorConfiguration[0] = new int[3] { 1, 1, 1 };
                    this.groupAnchorConfiguration[1] = new int[3] { 0, 0, 0 };
                    this.groupAnchorConfiguration[2] = new int[3] { 1, 1, 1 };
                    break;
                case "F":
                    this.groupAnchorConfiguration[0] = new int[3] { 1, 1, 1 };
                    this.groupAnchorConfiguration[1] = new int[3] { 1, 0, 1 };
                    this.groupAnchorConfiguration[2] = new int[3] { 1, 1, 1 };
                    break;
                case "G":
                    this.groupAnchorConfiguration[0] = new int[3] { 1, 1, 1 };
                    this.groupAnchorConfiguration[1] = new int[3] { 1, 1, 1 };
                    this.groupAnchorConfiguration[2] = new int[3] { 1, 1, 1 };
                    break;
                // Any other name, including null or a lower-case letter (string switches are
                // case-sensitive), gets the group A grid.
                default://A
                    this.groupAnchorConfiguration[0] = new int[3];
                    this.groupAnchorConfiguration[1] = new int[3] { 0, 1, 0 };
                    this.groupAnchorConfiguration[2] = new int[3];
                    break;
            }

            switch (slottedGroup)
            {
                case "B1":
                    this.slottedConfiguration[0] = new int[3] ;
                    this.slottedConfiguration[1] = new int[3] { 2, 0, 0 };
                    this.slottedConfiguration[2] = new int[3] ;
                    break;
                case "B2":
                    this.slottedConfiguration[0] = new int[3];
                    this.slottedConfiguration[1] = new int[3] { 0, 0, 2 };
                    this.slottedConfiguration[2] = new int[3];
                    break;
                case "C1":
                    this.slottedConfiguration[0] = new int[3] { 2, 0, 0 };
                    this.slottedConfiguration[1] = new int[3] { 0, 0, 0 };
                    this.slottedConfiguration[2] = new int[3] { 2, 0, 0 };
                    break;
                case "C2":
                    this.slottedConfiguration[0] = new int[3] { 1, 0, 1 };
                    this.slottedConfiguration[1] = new int[3] { 0, 0, 0 };
                    this.slottedConfiguration[2] = new int[3] { 0, 0, 0 };
                    break;
                case "C3":
                    this.slottedConfiguration[0] = new int[3] { 0, 0, 2 };
                    this.slottedConfiguration[1] = new int[3] { 0, 0, 0 };
                    this.slottedConfiguration[2] = new int[3] { 0, 0, 2 };
                    break;
                case "C4":
                    this.slottedConfiguration[0] = new int[3] { 0, 0, 0 };
                    this.slottedConfiguration[1] = new int[3] { 0, 0, 0 };
                    this.slottedConfiguration[2] = new int[3] { 1, 0, 1 };
                    break;
                // Null, empty or unknown codes give an all-zero grid, so adding it leaves the
                // group grid unchanged.
                default://none
                    this.slottedConfiguration[0] = new int[3];
                    this.slottedConfiguration[1] = new int[3];
                    this.slottedConfiguration[2] = new int[3];
                    break;
            }

            // Every branch of the switch below makes the same sumMatrix call, so when slotted is
            // true the name matters only through the grid chosen above.
            if (slotted)
            {
                switch (name)
                {
                    case "A":
                        return this.sumMatrix(this.groupAnchorConfiguration, this.slottedConfiguration); 
                    case "B":
                        return this.sumMatrix(this.groupAnchorConfiguration, this.slottedConfiguration); 
                    case "C":
                        return this.sumMatrix(this.groupAnchorConfiguration, this.slottedConfiguration); 
                    case "D":
                        return this.sumMatrix(this.groupAnchorConfiguration, this.slottedConfiguration); 
                    case "E":
                        return this.sumMatrix(this.groupAnchorConfiguration, this.slottedConfiguration); 
                    case "F":
                        return this.sumMatrix(this.groupAnchorConfiguration, this.slottedConfiguration); 
                    case "G":
                        return this.sumMatrix(this.groupAnchorConfiguration, this.slottedConfiguration); 
                    default:
                        return this.sumMatrix(this.groupAnchorConfiguration, this.slottedConfiguration);
                }
            }
            else
            {
                // Returns the field itself, not a copy, so changes a caller makes to the result
                // show up in groupAnchorConfiguration.
                return this.groupAnchorConfiguration;
            }
        }

        
        /// <summary>
        /// Adds slotted into anchors cell by cell, in place, and returns anchors itself, so the
        /// first argument is changed. The loop bounds come from anchors, so each row of slotted
        /// must be at least as long as the matching row of anchors; both are 3 by 3 here.
        /// </summary>
        protected int[][] sumMatrix(int[][] anchors, int[][] slotted)
        {
            for (int i = 0; i < anchors.Length; i++)	//yas
            {
                for (int j = 0; j < anchors[i].Length; j++)	//xas
                {
                    anchors[i][j] = anchors[i][j] + slotted[i][j];
                }
            }
            return anchors;
        }
    }
}

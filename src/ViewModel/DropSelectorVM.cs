using mvvm;
using ItemRT_Editor.Common;
using ItemRT_Editor.View;

namespace ItemRT_Editor.ViewModel
{
    /// <summary>
    /// The drop editor's data: a copy of the drop, so that Close leaves the caller's drop as it
    /// was, and whether the user saved it.
    /// </summary>
    public class DropSelectorVM : ViewModelBase
    {
        public DropVM Drop { get; private set; }

        /// <summary>
        /// Set by DropSelector.Save; false otherwise.
        /// </summary>
        public bool Result { get; set; }

        public DropSelectorVM(DropSelector w, PSOData pso, DropVM drop)
        {
            // The fields the tooltip reads come first, since the Area, Rate and ItemID setters
            // rebuild it.
            Drop = new DropVM(pso)
            {
                IsBox = drop.IsBox,
                Filter = drop.Filter,
                Index = drop.Index,
                MonsterName = drop.MonsterName,
                Episode = drop.Episode,
                Difficulty = drop.Difficulty,
                SectionID = drop.SectionID,
                DAR = drop.DAR,
                Area = drop.Area,
                Rate = drop.Rate,
                ItemID = drop.ItemID,
                Name = drop.Name
            };
            Drop.Update();
        }
    }
}

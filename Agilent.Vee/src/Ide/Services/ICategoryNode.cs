namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// A node of the Function and Object Browser's category tree: its key, text and image key,
    /// and its child nodes.
    /// </summary>
    public interface ICategoryNode
    {
        string ItemKey { get; }
        string ItemText { get; }
        string ImageKey { get; }

        int ChildNodeNumber();
        ICategoryNode GetChildAt(int index);
        void AddChild(ICategoryNode child);
        void DeleteChildByKey(string key);
        void DeleteAllChildren();
    }
}

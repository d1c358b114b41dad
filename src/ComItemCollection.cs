/*
 * Wraps a collection source behind an indexer: the constructor asks the source for its count once
 * and builds one CollectionItem per index, and GetItem returns those cached items.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[DefaultMember("Item")]
public class ComItemCollection
{
    private ICollectionSource source;
    private CollectionItem[] items;

    [SpecialName]
    public int GetCount()
    {
        int result;
        // imethod_2 returns an HRESULT; a failure code is thrown as an exception instead of
        // returning a count.
        Marshal.ThrowExceptionForHR(source.imethod_2(out result));
        return result;
    }

    [SpecialName]
    public CollectionItem GetItem(int index)
    {
        return this.items[index];
    }

    internal ComItemCollection(ICollectionSource collectionSource)
    {
        this.source = collectionSource;
        // The count is read once here, so the array keeps this size even if a later GetCount
        // returns a different number.
        int num = this.GetCount();
        this.items = new CollectionItem[num];
        for (int i = 0; i < num; i++)
        {
            this.items[i] = new CollectionItem(source, i);
        }
    }
}

/*
 * Builds and queries a tree of observation nodes. Each node holds an optional value, a dictionary
 * from keys to lists of annotation values, and a child collection one depth lower.
 * ObservationDatasRoot owns the top-level collection, and its add, insert, sub-total and query
 * methods walk the tree depth-first, matching nodes by DatasDeep. Adds also match on the
 * underscore-joined Identification path, which is fixed when a node's parent is assigned, so a
 * node's DataValue must be set before it is attached. DatasAllRange counts how many entries a
 * subtree spans. The merge, sub-total and summation members are virtual and do nothing or return 0
 * in these classes.
 */
namespace EngineBase.Collections
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;

    /// <summary>
    /// 观测值与注记值预处理逻辑描述类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ObservationData<T>
    {
        /// <summary>
        /// 数据结果下一级数据
        /// </summary>
        protected readonly ObservationDatas<T> _NextLevelDatas;

        /// <summary>
        /// 观测数据条件：注记数量列表
        /// </summary>
        protected Dictionary<T, List<T>> _DataDictionaryValues = new Dictionary<T, List<T>>();
        protected int _DatasDeep = 0;
        protected bool _isSummation = false;
        protected bool _isSubTotal = false;
        private T _dataValue;
        /// <summary>
        /// Cached path text. It stays empty until Identification is first read or a parent is
        /// assigned.
        /// </summary>
        protected string _identification = "";
        protected ObservationData<T> _parent = null;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="deep"></param>
        public ObservationData(int deep)
        {
            this.DatasDeep = deep;
            // Children are created one level deeper and point back to this node as their Parent;
            // for example, a node at depth 1 owns a collection whose DatasDeep is 2.
            _NextLevelDatas = new ObservationDatas<T>(deep + 1);
            _NextLevelDatas.Parent = this;
            _NextLevelDatas.CollectionChanged += new NotifyCollectionChangedEventHandler(_NextLevelDatas_CollectionChanged);
        }

        /// <summary>
        /// 下一级的观测数据结果
        /// </summary>
        public ObservationDatas<T> NextLevelDatas
        {
            get { return _NextLevelDatas; }
        }

        /// <summary>
        /// 上级数据结果
        /// </summary>
        public ObservationData<T> UpperLevelDatasParent
        {
            get { return _parent; }
            set
            {
                // Assigning a parent rebuilds the identification as the parent's path plus this
                // value, so parent "A" and value "B" give "A_B". If either is null, the old
                // identification stays. The text is computed only here, so DataValue must be set
                // before the parent, and a later change to the parent's path is not passed down.
                _parent = value;
                //通过上一个的识别构建本级的识别
                if (_parent != null && DataValue != null) _identification = _parent.Identification + "_" + DataValue.ToString();
            }
        }

        /// <summary>
        /// 数据结构路数
        /// </summary>
        public int DatasAllRange
        {
            get
            {
                // A leaf spans the length of its longest dictionary list, or 1 when it has no
                // dictionary. A node with children spans the sum over those children.
                int range = 0;

                if (NextLevelDatas.Count == 0)
                {
                    if (DataDictionaryValues != null && DataDictionaryValues.Count > 0)
                    {
                        range = 0;
                        //历元
                        foreach (var day in DataDictionaryValues.Keys)
                        {
                            // The first nonzero count seeds range and larger counts replace it, so
                            // the result is the longest list length. If every list is empty, it
                            // stays 0.
                            if (range == 0) range = DataDictionaryValues[day].Count;
                            if (range < DataDictionaryValues[day].Count) range = DataDictionaryValues[day].Count;
                        }
                    }
                    else return 1;
                }

                int tmp = 0;
                // Sums the children. For example, a leaf child with lists of 3 and 1 items adds 3,
                // a leaf child without a dictionary adds 1, and a child that has its own children
                // adds GerRange of that child.
                foreach (ObservationData<T> item in NextLevelDatas)
                {
                    if (item.NextLevelDatas.Count == 0)
                    {
                        if (item.DataDictionaryValues != null && item.DataDictionaryValues.Count > 0)
                        {
                            tmp = 0;
                            //历元
                            foreach (var day in item.DataDictionaryValues.Keys)
                            {
                                if (tmp == 0) tmp = item.DataDictionaryValues[day].Count;
                                if (tmp < item.DataDictionaryValues[day].Count) tmp = item.DataDictionaryValues[day].Count;
                            }
                            range += tmp;
                        }
                        else range += 1;
                    }else
                        range += GerRange(item);
                }
                return range;
            }
        }
        /// <summary>
        /// 层次
        /// </summary>
        public int DatasDeep
        {
            get { return _DatasDeep; }
            set { _DatasDeep = value; }
        }
        /// <summary>
        /// 数据值
        /// </summary>
        public T DataValue
        {
            get { return _dataValue; }
            set { _dataValue = value; }
        }
        /// <summary>
        /// 数据值+上次数据值
        /// </summary>
        public string Identification
        {
            get
            {
                // On first read this falls back to the value's text and caches it. A node with
                // value "A" that is read once keeps "A" even if DataValue changes, until a parent
                // is assigned.
                if (string.IsNullOrEmpty(_identification) && DataValue != null) _identification = DataValue.ToString();
                return _identification;
            }
        }

        /// <summary>
        /// 是否存在数据值
        /// </summary>
        public bool HasDataValue
        {
            // For a value-type T this is always true, even when the value is the default.
            get { return DataValue != null; }
        }

        /// <summary>
        /// 是否存在数据字典配置
        /// </summary>
        public bool HasDataDictionaryValues
        {
            get { return DataDictionaryValues != null && DataDictionaryValues.Count > 0; }
        }

        /// <summary>
        /// 数据结果字典配置
        /// </summary>
        /// <remarks>
        /// 当前层次的数据结果，每个数据结果可以有一个注记结果
        /// </remarks>
        public Dictionary<T, List<T>> DataDictionaryValues
        {
            get { return _DataDictionaryValues; }
            set { _DataDictionaryValues = value; }
        }
        /// <summary>
        /// 是否为总和数据
        /// </summary>
        public bool IsSummation
        {
            get { return _isSummation; }
            set { _isSummation = value; }
        }
        /// <summary>
        /// 是否为小计结果
        /// </summary>
        public bool IsSubTotal
        {
            get { return _isSubTotal; }
            set { _isSubTotal = value; }
        }
        /// <summary>
        /// 数据结果的克隆体
        /// </summary>
        /// <returns></returns>
        public virtual ObservationData<T> Clone()
        {
            // Makes a deep copy with new dictionary lists and recursively cloned children. The
            // parent link and the cached identification are not copied, so the copy's
            // Identification falls back to its own DataValue until a parent is assigned.
            ObservationData<T> data = new ObservationData<T>(this.DatasDeep);
            data.DatasDeep = this.DatasDeep;
            data.DataValue = this.DataValue;
            foreach (var key in this.DataDictionaryValues.Keys)
            {/////添加KEY
                if (!data.DataDictionaryValues.ContainsKey(key))
                    data.DataDictionaryValues.Add(key,new List<T>());
                foreach (var item in this.DataDictionaryValues[key])
                {
                    // Items already in the copied list are skipped, so duplicates in a source list
                    // appear once in the clone; for example, [a, a, b] becomes [a, b].
                    if (!data.DataDictionaryValues[key].Contains(item))
                        data.DataDictionaryValues[key].Add(item);
                }
            }
            data.IsSummation = this.IsSummation;
            data.IsSubTotal = this.IsSubTotal;
            foreach (ObservationData<T> item in this.NextLevelDatas)
            {
                // Child clones are added without a parent link, so each child clone's
                // Identification is just its own value's text.
                data.NextLevelDatas.Add(item.Clone());
            }
            return data;
        }
        /// <summary>
        /// 检查当前数据结果是否与参考数据结果一致
        /// </summary>
        /// <param name="refData"></param>
        /// <returns></returns>
        public virtual bool IsEqual(ObservationData<T> refData)
        {
            // Nodes match on depth and DataValue only; dictionaries, flags and children are
            // ignored. This node's DataValue must be non-null, or the Equals call throws.
            if (this.DatasDeep == refData.DatasDeep && this.DataValue.Equals(refData.DataValue))
                return true;
            return false;
        }
        /// <summary>
        /// 合并标记结果
        /// </summary>
        /// <param name="refData">参考数据结果</param>
        public virtual void MergeDataDictionaryValues(ObservationData<T> refData)
        {
        }

        /// <summary>
        /// （根据检核来）更新数据结果观测总改正值
        /// </summary>
        /// <returns>总改正值</returns>
        public virtual double GetSummation()
        {
            // Returns 0 in this class. The method is virtual, so a derived node type can compute
            // the total.
            return 0;
        }

        /// <summary>
        /// （根据检核来）更新数据结果观测小计改正值
        /// </summary>
        /// <returns>小计改正值</returns>
        public virtual double GetSubTotal()
        {
            // Returns 0 in this class; like GetSummation, it is virtual so a derived node type can
            // supply the value.
            return 0;
        }

        /// <summary>
        /// 下一级的观测数据结果集合发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _NextLevelDatas_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Recursive counterpart of DatasAllRange, called only for nodes that have children, so its
        /// leaf block at the top never runs. It differs for leaf children without a dictionary:
        /// they add 0 here but 1 in DatasAllRange.
        /// </summary>
        private int GerRange(ObservationData<T> data)
        {
            int range = 0;

            if (data.NextLevelDatas.Count == 0)
            {
                if (data.DataDictionaryValues != null && data.DataDictionaryValues.Count > 0)
                {
                    range = 0;
                    //历元
                    foreach (var day in data.DataDictionaryValues.Keys)
                    {
                        if (range == 0) range = data.DataDictionaryValues[day].Count;
                        if (range < data.DataDictionaryValues[day].Count) range = data.DataDictionaryValues[day].Count;
                    }
                }
            }

            int tmp = 0;
            foreach (ObservationData<T> item in data.NextLevelDatas)
            {
                if (item.NextLevelDatas.Count == 0)
                {
                    if (item.DataDictionaryValues != null && item.DataDictionaryValues.Count > 0)
                    {
                        tmp = 0;
                        //历元
                        foreach (var day in item.DataDictionaryValues.Keys)
                        {
                            if (tmp == 0) tmp = item.DataDictionaryValues[day].Count;
                            if (tmp < item.DataDictionaryValues[day].Count) tmp = item.DataDictionaryValues[day].Count;
                        }
                        range += tmp;
                    }
                }else
                        range += GerRange(item);
            }
            return range;
        }
    }

    /// <summary>
    /// 观测数据与注记数据结果集合
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ObservationDatas<T> : ObservableCollection<ObservationData<T>>
    {
        /// <summary>
        /// 上级数据结果
        /// </summary>
        private ObservationData<T> _parent;
        /// <summary>
        /// 当前层次
        /// </summary>
        private int _DatasDeep = 0;

        private ObservationDatas()
        {
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="startDeep">开始的起始层次</param>
        public ObservationDatas(int startDeep)
            : this()
        {
            DatasDeep = startDeep;
        }

        /// <summary>
        /// 数据结构路数
        /// </summary>
        public int DatasAllRange
        {
            get
            {
                // An empty collection still counts as 1 entry. Otherwise the result is the sum of
                // each member's DatasAllRange, so members spanning 2 and 3 give 5.
                if (this.Count == 0) return 1;
                int sum = 0;
                foreach (ObservationData<T> item in this)
                {
                    sum += item.DatasAllRange;
                }
                return sum;
            }
        }
        /// <summary>
        /// 层次
        /// </summary>
        public int DatasDeep
        {
            get { return _DatasDeep; }
            set { _DatasDeep = value; }
        }
        /// <summary>
        /// 上级数据结果
        /// </summary>
        public ObservationData<T> Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// 整个集合克隆
        /// </summary>
        /// <returns></returns>
        public virtual ObservationDatas<T> Clone()
        {
            ObservationDatas<T> datas = new ObservationDatas<T>(this.DatasDeep);
            // Parent must be non-null. Cloning the parent copies its whole subtree, and that
            // copy's own child collection is separate from the collection returned here, whose
            // members are fresh clones.
            datas.Parent = this.Parent.Clone();
            foreach (ObservationData<T> item in this)
            {
                datas.Add(item.Clone());
            }
            return datas;
        }
        /// <summary>
        /// 检查是否存在指定数据结果
        /// </summary>
        /// <param name="data">指定数据结果</param>
        /// <param name="index"></param>
        /// <returns>结果（0，-1）= true为存在，反之为不存在。索引。</returns>
        public virtual bool IsContain(ObservationData<T> data, ref int index)
        {
            // A linear search that returns the first position where data IsEqual the member,
            // meaning the same depth and value. When nothing matches, index is left untouched, so
            // callers preset it to -1. data's DataValue must be non-null.
            for (int i = 0; i < this.Count; i++)
            {
                if (data.IsEqual(this[i]))
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查当前数据结果集合是否与参考数据结果集合一致
        /// </summary>
        /// <param name="refDatas"></param>
        /// <returns></returns>
        public virtual bool IsEqual(ObservationDatas<T> refDatas)
        {
            // Collections match only when their counts are equal and their members are pairwise
            // equal in the same order, so [A, B] and [B, A] differ.
            if (this.Count == refDatas.Count)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (!this[i].IsEqual(refDatas[i])) return false;
                }
                return (true);
            }
            else
            {
                return (false);
            }
        }
        /// <summary>
        /// 检查当前数据结果集合是否包含总和数据
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public virtual bool HasSummationData(ref int index)
        {
            // Reports whether any member is flagged IsSummation and gives the position of the
            // first one. When none is flagged, index keeps the caller's value.
            int i = 0;
            foreach (ObservationData<T> item in this)
            {
                if (item.IsSummation)
                {
                    index = i;
                    return true;
                }
                i++;
            }
            return false;
        }
        /// <summary>
        /// 检查当前数据结果集合是否包含小计数据
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public virtual bool HasSubTotalData(ref int index)
        {
            // Same scan as HasSummationData, using IsSubTotal. Callers use the found position as
            // the insertion point that keeps the subtotal after newly added members.
            int i = 0;
            foreach (ObservationData<T> item in this)
            {
                if (item.IsSubTotal)
                {
                    index = i;
                    return true;
                }
                i++;
            }
            return false;
        }
    }

    /// <summary>
    /// 数据结果层次结构
    /// </summary>
    public class ObservationDatasRoot<T>
    {
        /// <summary>
        /// 数据结果下一级数据
        /// </summary>
        private readonly ObservationDatas<T> _NextLevelDatas;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="startDeep">开始层次</param>
        public ObservationDatasRoot(int startDeep = 0)
        {
            // Top-level nodes live in this collection, whose DatasDeep is startDeep. AddDicData
            // creates top-level nodes one level deeper than that.
            _NextLevelDatas = new ObservationDatas<T>(startDeep);
        }

        /// <summary>
        /// 数据结果下一级数据
        /// </summary>
        public ObservationDatas<T> NextLevelDatas
        {
            get { return _NextLevelDatas; }
        }

        #region 公共函数

        /// <summary>
        /// 数据添加
        /// </summary>
        /// <param name="data">数据结果</param>
        /// <param name="parentIdentification">父类型编号</param>
        /// <param name="parentDataDeep">父类型层次</param>
        /// <remarks></remarks>
        public void AddData(ObservationData<T> data, string parentIdentification, int parentDataDeep = 0)
        {
            // A null parent identification or a depth of 0 appends data at the top level, without
            // setting its parent or changing its DatasDeep. Otherwise the tree is searched
            // depth-first, and data is attached under the first node whose depth and
            // Identification both match. If no node matches, data is not added anywhere.
            if (parentIdentification == null || parentDataDeep == 0)
            {//开始添加父类型编号为null的泛型数据对象
                NextLevelDatas.Add(data);
            }
            else
            {
                foreach (var item in NextLevelDatas)
                {//循环根层次
                    // Identification is an underscore-joined path such as "A_B", so
                    // parentIdentification must be the full path, not just the parent's value.
                    if (item.DatasDeep == parentDataDeep && item.Identification == parentIdentification)
                    {//查看是否需要添加节点
                        item.NextLevelDatas.Add(data);
                        // Setting the parent here builds data's Identification from the parent's
                        // path, which is why data's DataValue must already be set.
                        data.UpperLevelDatasParent = item;
                        break;
                    }
                    else
                    {
                        if (AddDataByDeepValue(data, item, parentIdentification, parentDataDeep))
                        {//更深一层封装插入数据节点
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 插入数据函数，添加父类型编号为null的泛型数据对象。
        /// </summary>
        /// <param name="data"></param><param name="parentDataDeep">父类型层次</param><param name="insertIndex"></param><param name="autoInsertNextDeepChildren">自动插入第二级子层次</param>
        /// <remarks></remarks>
        public void InsertData(ObservationData<T> data, int parentDataDeep = 0, int insertIndex = 0, bool autoInsertNextDeepChildren = false)
        {
            ObservationData<T> newData;
            if (parentDataDeep == 0)
            {//开始添加父类型编号为null的泛型数据对象
                // A clone is inserted, so the caller's object stays outside the tree and can be
                // passed in again.
                newData = data.Clone();
                if (autoInsertNextDeepChildren)
                {
                    // Before it is inserted, the clone gathers the children of its future
                    // siblings.
                    AutoInsertNextDeepChildren(this.NextLevelDatas, ref newData);
                }
                // Out-of-range indexes append. With 3 items, insertIndex 1 inserts before the
                // second item, while -1 or 3 appends at the end.
                if (insertIndex < 0 || insertIndex > NextLevelDatas.Count - 1) NextLevelDatas.Add(newData);
                else NextLevelDatas.Insert(insertIndex, newData);
            }
            else
            {
                // Unlike AddData, no identification is checked, and every node at parentDataDeep
                // anywhere in the tree gets its own clone, not only the first match.
                foreach (var item in NextLevelDatas)
                {//循环根层次
                    if (item.DatasDeep == parentDataDeep)
                    {//查看是否需要添加节点
                        newData = data.Clone();
                        // The parent is set before insertion, so the clone's Identification
                        // becomes the parent's path plus its value.
                        newData.UpperLevelDatasParent = item;
                        if (autoInsertNextDeepChildren)
                        {
                            AutoInsertNextDeepChildren(item.NextLevelDatas, ref newData);
                        }
                        if (insertIndex < 0 || insertIndex > item.NextLevelDatas.Count - 1) item.NextLevelDatas.Add(newData);
                        else item.NextLevelDatas.Insert(insertIndex, newData);
                    }
                    else
                    {
                        // Nodes at other depths are searched below. Nodes at the target depth are
                        // not descended into.
                        InsertDataByDeepValue(data, item, parentDataDeep, insertIndex, autoInsertNextDeepChildren);
                    }
                }
            }
        }

        /// <summary>
        /// 数据添加
        /// </summary>
        /// <param name="dataValue">数据值字典</param><param name="parentIdentification">父类型编号</param><param name="parentDataDeep">父类型层次</param>
        /// <remarks></remarks>
        public void AddDicData(Dictionary<T, List<T>> dataValue, string parentIdentification, int parentDataDeep = 0)
        {
            ObservationData<T> data;
            // Wraps the dictionary in a new node whose DataValue is left at its default, then
            // places it as AddData would. The node sits one level below the top collection, or at
            // parentDataDeep + 1, so parentDataDeep 2 gives depth 3. The dictionary object itself
            // is stored, so later edits by the caller show in the node.
            if (parentIdentification == null || parentDataDeep == 0)
            {//开始添加父类型编号为null的泛型数据对象
                data = new ObservationData<T>((this.NextLevelDatas.DatasDeep + 1));
                data.DataDictionaryValues = dataValue;
                NextLevelDatas.Add(data);
            }
            else
            {
                data = new ObservationData<T>((parentDataDeep + 1));
                data.DataDictionaryValues = dataValue;
                foreach (var item in NextLevelDatas)
                {//循环每级数据的孩子列表看是否有新值
                    if (item.DatasDeep == parentDataDeep && item.Identification == parentIdentification)
                    {//查看是否需要添加节点
                        item.NextLevelDatas.Add(data);
                        data.UpperLevelDatasParent = item;
                        break;
                    }
                    else
                    {
                        if (AddDataByDeepValue(data, item, parentIdentification, parentDataDeep))
                        {//更深一层封装插入数据节点
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each node at parentDataDeep, the first child flagged IsSubTotal takes in every
        /// sibling that is neither a subtotal nor a summation, through MergeDataDictionaryValues.
        /// For example, children [A, B, Sub, Total] merge A and B into Sub. That merge does nothing
        /// in the base ObservationData, so the effect comes from a derived node type. Nodes at
        /// other depths are searched recursively.
        /// </summary>
        public void CalculateSubTotal(int parentDataDeep)
        {
            int index, i;
            foreach (var item in NextLevelDatas)
            {
                if (item.DatasDeep == parentDataDeep)
                {
                    index = -1;
                    if (item.NextLevelDatas.HasSubTotalData(ref index))
                    {
                        if (index > -1)
                        {
                            for (i = 0; i < item.NextLevelDatas.Count; i++)
                            {
                                if (i != index && !item.NextLevelDatas[i].IsSubTotal && !item.NextLevelDatas[i].IsSummation)
                                {
                                    item.NextLevelDatas[index].MergeDataDictionaryValues(item.NextLevelDatas[i]);
                                }
                            }
                        }
                    }
                }
                else CalculateSubTotal(parentDataDeep, item);
            }
        }
        
        /// <summary>
        /// 取得没一层次的数据列表
        /// </summary>
        /// <param name="parentDataDeep">深度层次</param><param name="dataValue">数据结果</param>
        /// <remarks></remarks>
        public List<ObservationData<T>> GetDataByParentDeep(int parentDataDeep, T dataValue)
        {
            // With parentDataDeep 0, the top-level nodes are returned. Otherwise the result is the
            // children of every node at parentDataDeep, found depth-first. A null dataValue keeps
            // all of them; otherwise only those whose DataValue equals it are kept. For example,
            // depth 1 with value "B" yields each child valued "B" under any depth-1 node.
            List<ObservationData<T>> result = new List<ObservationData<T>>();
            ObservationData<T> data;

            if (parentDataDeep == 0)
            {
                foreach (var item in NextLevelDatas)
                {
                    data = item;
                    if (dataValue == null) result.Add(data);
                    else if (data.DataValue != null && data.DataValue.Equals(dataValue))
                    {//查看是否包含数据
                        result.Add(data);
                    }
                }
            }
            else
            {
                foreach (var item in NextLevelDatas)
                {//循环每级数据的孩子列表看是否有新值
                    data = item;
                    if (data.DatasDeep == parentDataDeep)
                    {//查看是否需要添加节点
                        foreach (var child in data.NextLevelDatas)
                        {
                            if (dataValue == null) result.Add(child);
                            else if (child.DataValue != null && child.DataValue.Equals(dataValue))
                            {
                                result.Add(child);
                            }
                        }
                    }
                    else
                    {
                        GetDatasByDeepValue(data, dataValue, parentDataDeep, ref result);
                    }
                }
            }
            return result;
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// 按层次与识别递归添加数据结果
        /// </summary>
        /// <param name="Newdata">新添加的数据结果</param><param name="refData">参考数据结果</param><param name="parentIdentification">父类标注值</param><param name="parentDataDeep">父类型层次</param>
        private bool AddDataByDeepValue(ObservationData<T> Newdata, ObservationData<T> refData, string parentIdentification, int parentDataDeep)
        {
            // Depth-first search below refData. Returning true as soon as data is attached lets
            // every caller stop, so a node goes under the first matching parent only.
            foreach (var item in refData.NextLevelDatas)
            {//循环每级数据的孩子列表看是否有新值
                if (item.DatasDeep == parentDataDeep && item.Identification == parentIdentification)
                {//查看是否需要添加节点
                    item.NextLevelDatas.Add(Newdata);
                    Newdata.UpperLevelDatasParent = item;
                    return true;
                }
                else
                {
                    if (AddDataByDeepValue(Newdata, item, parentIdentification, parentDataDeep)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 按层次递归插入数据
        /// </summary>
        /// <param name="Newdata"></param><param name="refData"></param><param name="parentDataDeep"></param><param name="insertIndex"></param><param name="autoInsertNextDeepChildren">自动插入第二级子层次信息</param>
        /// <remarks></remarks>
        private void InsertDataByDeepValue(ObservationData<T> Newdata, ObservationData<T> refData, int parentDataDeep, int insertIndex, bool autoInsertNextDeepChildren = false)
        {
            ObservationData<T> newData;
            // Each matching node receives its own clone of Newdata, so one template can end up
            // under several parents without sharing an object.
            foreach (var item in refData.NextLevelDatas)
            {//循环每级数据的孩子列表看是否有新值
                if (item.DatasDeep == parentDataDeep)
                {//查看是否需要添加节点
                    newData = Newdata.Clone();
                    newData.UpperLevelDatasParent = item;
                    if (autoInsertNextDeepChildren)
                    {
                        AutoInsertNextDeepChildren(item.NextLevelDatas, ref newData);
                    }
                    if (insertIndex < 0 || insertIndex > item.NextLevelDatas.Count - 1) item.NextLevelDatas.Add(newData);
                    else item.NextLevelDatas.Insert(insertIndex, newData);
                }
                else
                {
                    InsertDataByDeepValue(Newdata, item, parentDataDeep, insertIndex, autoInsertNextDeepChildren);
                }
            }
        }

        /// <summary>
        /// 自动插入第二级子层次
        /// </summary>
        /// <param name="refDatas"></param>
        /// <param name="Newdata"></param>
        private void AutoInsertNextDeepChildren(ObservationDatas<T> refDatas, ref ObservationData<T> Newdata)
        {
            int index;
            // Gives Newdata the union of the children of every node in refDatas. A child whose
            // depth and value are already present is merged into the existing entry; otherwise a
            // clone is added. For example, siblings with children [X, Y] and [Y, Z] give Newdata
            // X, Y and Z, each once. Clones are used, so the siblings' own children stay where
            // they are.
            foreach (ObservationData<T> item in refDatas)
            {
                if (item.NextLevelDatas.Count > 0)
                {
                    foreach (ObservationData<T> t in item.NextLevelDatas)
                    {
                        // Children without a DataValue are skipped, which also keeps IsEqual from
                        // calling Equals on a null value.
                        if (t.HasDataValue)
                        {
                            index = -1;
                            if (Newdata.NextLevelDatas.IsContain(t, ref index))
                            {//如果是相同的指标
                                Newdata.NextLevelDatas[index].MergeDataDictionaryValues(t.Clone());
                            }
                            else
                            {
                                // A new clone goes in at the first subtotal's position, which
                                // keeps that subtotal after it; with no subtotal present, the
                                // clone is appended.
                                if (Newdata.NextLevelDatas.HasSubTotalData(ref index))//如果有小计数据
                                    Newdata.NextLevelDatas.Insert(index, t.Clone());
                                else Newdata.NextLevelDatas.Add(t.Clone());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 取得没一层次的数据列表
        /// </summary>
        /// <param name="refData"></param>
        /// <param name="dataValue"></param>
        /// <param name="parentDataDeep"></param>
        /// <param name="result"></param>
        private void GetDatasByDeepValue(ObservationData<T> refData, T dataValue, int parentDataDeep, ref List<ObservationData<T>> result)
        {
            // Adds to result the filtered children of every node at parentDataDeep below refData,
            // using the same null-means-all rule. Nodes at the target depth are not searched
            // further.
            foreach (var item in refData.NextLevelDatas)
            {//循环每级数据的孩子列表看是否有新值
                if (item.DatasDeep == parentDataDeep)
                {//查看是否需要添加节点
                    foreach (var child in item.NextLevelDatas)
                    {
                        if (dataValue == null) result.Add(child);
                        else if (child.DataValue != null && child.DataValue.Equals(dataValue))
                        {
                            result.Add(child);
                        }
                    }
                }
                else
                {
                    GetDatasByDeepValue(item, dataValue, parentDataDeep, ref result);
                }
            }
        }

        /// <summary>
        /// Recursive form of the public CalculateSubTotal. It applies the same subtotal merge rule
        /// to the subtree below refData.
        /// </summary>
        private void CalculateSubTotal(int parentDataDeep, ObservationData<T> refData)
        {
            int index, i;
            foreach (var item in refData.NextLevelDatas)
            {
                if (item.DatasDeep == parentDataDeep)
                {
                    index = -1;
                    if (item.NextLevelDatas.HasSubTotalData(ref index))
                    {
                        if (index > -1)
                        {
                            for (i = 0; i < item.NextLevelDatas.Count; i++)
                            {
                                if (i != index && !item.NextLevelDatas[i].IsSubTotal && !item.NextLevelDatas[i].IsSummation)
                                {
                                    item.NextLevelDatas[index].MergeDataDictionaryValues(item.NextLevelDatas[i]);
                                }
                            }
                        }
                    }
                }
                else CalculateSubTotal(parentDataDeep, item);
            }
        }

        #endregion
    }
}

/*
 * Pool of prebuilt copies: the constructor clones one instance numPool times under cacheRoot, all
 * marked unused. FindSlot returns the clone at an index, or null when the index is out of range.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TS.Database
{
	/// <summary>
	/// プールされるオブジェクト
	/// </summary>
	public class DataObjectPool : MonoBehaviour
	{
		protected int m_SeqId;

		public int SeqId { get { return m_SeqId; } }

		/// <summary>
		/// 使用中かどうか
		/// </summary>
		public bool IsUse { get; set; }
	}

	/// <summary>
	/// 元のオブジェクトから複製しておいたプール (スロット番号で取り出す)
	/// </summary>
	public class DataObjectPoolList< T > where T : DataObjectPool
	{
		List< T > m_List = new List< T >();

		public DataObjectPoolList( GameObject cacheRoot, T instance, int numPool )
		{
			// A missing cacheRoot leaves the clones unparented at the scene root.
			Transform parent = cacheRoot ? cacheRoot.transform : null;
			for( int i = 0; i < numPool; i ++ )
			{
				T item = Object.Instantiate< T >( instance, parent );
				item.IsUse = false;
				m_List.Add( item );
			}
		}

		public T FindSlot( int slot )
		{
			return ( 0 <= slot && slot < m_List.Count ) ? m_List[ slot ] : null;
		}
	}
}

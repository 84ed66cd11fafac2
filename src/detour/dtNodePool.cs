/*
 * Fixed-size pool of dtNode objects with a chained hash from id to node slot. getNode returns the
 * node for an id and takes the next unused slot when the id is absent; findNode only looks up.
 * m_first holds each bucket's first slot, and m_next links the slots that share a bucket.
 */
using System;

namespace detour
{
public class dtNodePool
{
	public dtNode[] m_nodes;
	public ushort[] m_first;
	public ushort[] m_next;
	public int m_maxNodes;
	public int m_hashSize;
	public int m_nodeCount;
	
	public dtNodePool(int maxNodes, int hashSize)
	{
		m_maxNodes = maxNodes;
		m_hashSize = hashSize;
		m_nodes = new dtNode[m_maxNodes];
		for(int i = 0; i < m_maxNodes; ++i)
			m_nodes[i] = new dtNode();
		m_next = new ushort[m_maxNodes];
		for(int i = 0; i < m_maxNodes; ++i)
			m_next[i] = 0xffff;
		m_first = new ushort[m_hashSize];
		for(int i = 0; i < m_hashSize; ++i)
			m_first[i] = 0xffff;
	}
	
	public void clear()
	{
		for (int i = 0; i < m_first.Length; i++)
		{
			m_first[i] = 0xffff;
		}
		// m_next is left as it is, because getNode rewrites a slot's link whenever it hands that
		// slot out again.
		m_nodeCount = 0;
	}
	
	public dtNode getNode(uint id)
	{
		// Masking with m_hashSize-1 stays in range for any positive size, but it reaches every
		// bucket only when the size is a power of two. Example: size 8 and hash 13 give bucket 5.
		uint bucket = Globals.dtHashRef(id) & (uint)(m_hashSize-1);
		ushort i = m_first[bucket];
		dtNode node = null;
		while (i != Globals.DT_NULL_IDX)
		{
			if (m_nodes[i].id == id)
				return m_nodes[i];
			i = m_next[i];
		}
		
		// Returns null once all m_maxNodes slots are in use.
		if (m_nodeCount >= m_maxNodes)
			return null;
		
		i = (ushort)m_nodeCount;
		m_nodeCount++;
		
		// Init node
		node = m_nodes[i];
		node.pidx = 0;
		node.cost = 0;
		node.total = 0;
		node.id = id;
		node.flags = 0;
		
		// The new node goes to the head of its bucket's chain.
		m_next[i] = m_first[bucket];
		m_first[bucket] = i;
		
		return node;
	}
	
	public dtNode findNode(uint id)
	{
		uint bucket = Globals.dtHashRef(id) & (uint)(m_hashSize-1);
		ushort i = m_first[bucket];
		while (i != Globals.DT_NULL_IDX)
		{
			if (m_nodes[i].id == id)
			{
				return m_nodes[i];
			}
			i = m_next[i];
		}
		return null;
	}
	
	public uint getNodeIdx(dtNode node)
	{
		if (node == null)
			return 0;
		// Indices are 1-based, so 0 can mean no node. A node not in the pool also gives 0, because
		// IndexOf returns -1 for it.
		return (uint)(Array.IndexOf(m_nodes, node) + 1);
	}
	
	public dtNode getNodeAtIdx(uint idx)
	{
		if (idx == 0)
			return null;
		return m_nodes[idx-1];
	}
	
	public int getMemUsed()
	{
		return 0;
			
	}
	
	public int getMaxNodes()
	{
		return m_maxNodes;
	}

	public int getHashSize()
	{
		return m_hashSize;
	}

	public ushort getFirst(int bucket)
	{
		return m_first[bucket];
	}

	public ushort getNext(int i)
	{
		return m_next[i];
	}

}

}

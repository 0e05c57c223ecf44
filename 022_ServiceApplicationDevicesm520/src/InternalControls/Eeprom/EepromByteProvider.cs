/*
 * Serves a hex editor a 1 MiB EEPROM image split into 4096 pages of 256 bytes, all set to 0xFF at
 * first. Reading a byte from a page that has not been loaded queues that page, and the provider
 * raises ReadPage for one page at a time. The handler is expected to call PageReaded, which stores
 * the data as both the current and the original copy and then requests the next queued page. Edits
 * change only the current copy, so ChangedPages finds edits by comparing the two copies.
 */
using Be.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;


namespace ServiceApplication.Devices.m520.InternalControls.Eeprom
{
	public class EepromByteProvider : IByteProvider
	{
		/// <summary>
		/// Current bytes, including user edits.
		/// </summary>
		private List<byte> mBytes;
		/// <summary>
		/// Bytes as last loaded from the device.
		/// </summary>
		private List<byte> mBytesOriginal;
		private bool mHasChanged;
		/// <summary>
		/// One loaded flag per page.
		/// </summary>
		private List<bool> mMap;
		private Queue<int> mReadQueue;
		/// <summary>
		/// True while a ReadPage request is outstanding, so only one is in flight at a time.
		/// </summary>
		private bool mReading;
		private object mLocker = new object();

		public EepromByteProvider()
		{
			mBytes = new List<byte>(1024 * 1024);
			mBytes.AddRange(new byte[1048576]);
			mBytesOriginal = new List<byte>(1024 * 1024);
			mBytesOriginal.AddRange(new byte[1048576]);
			for (int i = 0; i < 1024 * 1024; i++)
			{
				mBytes[i] = 0xFF;
				mBytesOriginal[i] = 0xFF;
			}
			mMap = new List<bool>(4096);
			for (int i = 0; i < 4096; i++)
			{
				mMap.Add(false);
			}
			mReadQueue = new Queue<int>();
			mReading = false;
		}

		public void ApplyChanges()
		{
			mHasChanged = false;
		}

		public event EventHandler Changed;

		public void DeleteBytes(long index, long length)
		{
			throw new NotSupportedException();
		}

		public bool HasChanges()
		{
			return mHasChanged;
		}

		public void InsertBytes(long index, byte[] bs)
		{
			throw new NotSupportedException();
		}

		public long Length
		{
			get { return mBytes.Count; }
		}

		public event EventHandler LengthChanged;

		public event EventHandler<ReadPageEventArgs> ReadPage;
		
		public event EventHandler ReadingCompleted;

		public byte ReadByte(long index)
		{
			int intIndex = Convert.ToInt32(index);

			// Shifting right by 8 gives the page; e.g. index 4660 (0x1234) falls in page 18.
			int page = intIndex >> 8;

			// Until the page arrives this returns the 0xFF placeholder; with no ReadPage
			// subscriber nothing is queued.
			if (!mMap[page])
			{
				if (ReadPage != null)
				{
					EnqueuePage(page);
				}
			}

			return mBytes[intIndex];
		}

		public bool SupportsDeleteBytes()
		{
			return false;
		}

		public bool SupportsInsertBytes()
		{
			return false;
		}

		public bool SupportsWriteByte()
		{
			return true;
		}

		public void WriteByte(long index, byte value)
		{
			// Only an actual change sets the flag and raises Changed.
			if (mBytes[Convert.ToInt32(index)] != value)
			{
				mHasChanged = true;
				mBytes[Convert.ToInt32(index)] = value;
				if (Changed != null)
				{
					Changed(this, EventArgs.Empty);
				}
			}
		}

		private void EnqueuePage(int pageIndex)
		{
			lock (mLocker)
			{
				// A page that is already queued is not queued again.
				if (!mReadQueue.Contains(pageIndex))
				{
					mReadQueue.Enqueue(pageIndex);
					StartReading();
				}
			}
		}

		private void StartReading()
		{
			lock (mLocker)
			{
				if (!mReading)
				{
					int pageCount = mReadQueue.Count;
					if (pageCount > 0)
					{
						mReading = true;
						int pageIndex = mReadQueue.Dequeue();
						// With 25 queued, the first is dequeued for reading, the oldest 4 of the
						// remaining 24 are dropped, and Count reports 20. Dropped pages stay
						// unloaded, so a later ReadByte queues them again.
						if (pageCount > 20)
						{
							while (mReadQueue.Count > 20)
							{
								mReadQueue.Dequeue();
							}
							pageCount = mReadQueue.Count;
						}
						// The handler runs inside the lock; Monitor locks are reentrant, so a
						// handler that calls PageReaded synchronously on the same thread does not
						// deadlock.
						ReadPage(this, new ReadPageEventArgs(pageIndex, pageCount));
					}
					else if (mReadQueue.Count == 0)
					{
						// Reached only when nothing is queued and no read is pending.
						if (ReadingCompleted != null)
						{
							ReadingCompleted(this, EventArgs.Empty);
						}
					}
				}
			}
		}

		public void PageReaded(int pageIndex, byte[] pageData)
		{
			// Data is written starting at page × 256; e.g. page 3 starts at byte 768.
			int baseIndex = pageIndex << 8;
			for (int i = 0; i < pageData.Length; i++)
			{
				mBytes[baseIndex + i] = pageData[i];
				mBytesOriginal[baseIndex + i] = pageData[i];
			}
			mMap[pageIndex] = true;
			lock (mLocker)
			{
				// Clearing the flag before StartReading lets it request the next queued page.
				mReading = false;
			}
			StartReading();
		}

		/// <summary>
		/// Each page is reported once, on its first differing byte. ApplyChanges clears only the
		/// flag, so edited pages keep appearing here until PageReaded reloads them.
		/// </summary>
		public List<int> ChangedPages()
		{
			List<int> ret = new List<int>();
			for (int page = 0; page < 4096; page++)
			{
				for (int i = 0; i < 256; i++)
				{
					if (mBytes[page * 256 + i] != mBytesOriginal[page * 256 + i])
					{
						ret.Add(page);
						break;
					}
				}
			}
			return ret;

		}

		public byte[] PageData(int pageIndex)
		{
			byte[] buffer = new byte[256];
			for (int i = 0; i < 256; i++)
			{
				buffer[i] = mBytes[pageIndex * 256 + i];
			}
			return buffer;
		}

		/// <summary>
		/// Positions past the image end stay zero; e.g. address 1048570 with size 10 copies 6 bytes
		/// and leaves 4 zeros.
		/// </summary>
		public byte[] RawData(int address, int size)
		{
			byte[] buffer = new byte[size];
			for (int i = 0; i < size; i++)
			{
				if (address + i < mBytes.Count)
					buffer[i] = mBytes[address + i];
				else
					break;
			}
			return buffer;
		}
	}

	/// <summary>
	/// Index is the page to read; Count is the queue size worked out in StartReading.
	/// </summary>
	public class ReadPageEventArgs : EventArgs
	{
		private int mIndex;
		private int mCount;

		public ReadPageEventArgs(int index, int count)
		{
			mIndex = index;
			mCount = count;
		}

		public int Index
		{
			get { return mIndex; }
		}

		public int Count
		{
			get { return mCount; }
		}
	}
}

/*
 * Decodes instance grades. It reads an int count, then that many pairs of instance template id and
 * grade byte, collected in a list and copied to the grades array.
 */
using System.Collections.Generic;
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CPlayerInstanceGradesData : UEGSCmd
{
	public int count;
	public UEGSS2CPlayerInstanceGradesData.Grade[] grades;
	public UEGSS2CPlayerInstanceGradesData()
		: base(109)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		count = os.unmarshal_int();
		List<UEGSS2CPlayerInstanceGradesData.Grade> gradeList = new List<UEGSS2CPlayerInstanceGradesData.Grade>();
		for(int i=0; i < count; ++i)
		{
			UEGSS2CPlayerInstanceGradesData.Grade tmpLocal = new UEGSS2CPlayerInstanceGradesData.Grade();
			tmpLocal.instance_tid = os.unmarshal_uint();
			tmpLocal.grade = os.unmarshal_byte();
			gradeList.Add(tmpLocal);
		}
		// Because grades is built through a list, a count of 0 or below gives an empty array
		// rather than null.
		grades = gradeList.ToArray();
	}

	public class Grade
	{
		public uint instance_tid;
		public byte grade;
	}

}

/*
 * Evaluates prefix, Lisp-style expressions over real and complex numbers. AnalysisLisp strips
 * outer parentheses, XSplit breaks the rest into an operator and top-level operands, and each
 * operand is evaluated recursively into an MCalc that holds a real and an imaginary MNum. The
 * operator is then applied by folding each further operand into the first one through in-place
 * methods such as Add, Mul and Div. A failure is caught, shown in a message box and recorded by
 * clearing ex, and the binary operations carry that flag into their result so IsTrue reports
 * whether the whole value is usable.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Mumed
{
	/// <summary>
	/// Holds a complex value as two MNum parts plus a validity flag; the arithmetic methods change
	/// this instance and return nothing.
	/// </summary>
	public class MCalc : ICloneable
	{
		/// <summary>
		/// Starts true and is only cleared, by Excepted; IsTrue returns it.
		/// </summary>
		private bool ex;		//例外処理の有無
		private MNum r;			//実部
		private MNum i;			//虚部
		
		public MCalc()
		{
			ex = true;
			r=new MNum("0");
			i=new MNum("0");
		}
		
		public MCalc(string x) : this()
		{
			if(x.IndexOf('i')>=0)
			{
				// Split on a whole-string match returns the empty text before it, both groups and
				// the empty text after it, so four parts mean a pure imaginary such as "-3i"
				// giving "", "-", "3", "".
				Regex rg1 = new Regex("^(-?)([0-9\\./]*)i$");
				string[] st=rg1.Split(x);
				StringBuilder sb;
				if(st.Length==4)
				{
					sb = new StringBuilder();
					if( st[1].Equals("-") )
						sb.Append('-');
					// A bare "i" or "-i" has no digits, so the coefficient becomes 1.
					if(st[2].Length>0)
						sb.Append(st[2]);
					else
						sb.Append('1');
					
					i = new MNum(sb.ToString());
				}
				else
				{
					// The "a+bi" form, e.g. "2-3i" splits into "", "", "2", "-", "3", "", giving r
					// = 2 and i = -3; text matching neither pattern leaves both parts at the zero
					// set by this().
					Regex rg2 = new Regex("^(-?)([0-9\\./]*)([/+/-])([0-9\\./]*)i$");
					string[] st2=rg2.Split(x);
					if( st2.Length==6)
					{
						string str1;
						if( st2[1].Equals("-") )
							str1 = "-" + st2[2];
						else
							str1 = st2[2];
						r = new MNum(str1);
						
						sb = new StringBuilder();
						if( st2[3].Equals("-") )
							sb.Append('-');
						if(st2[4].Length>0)
							sb.Append(st2[4]);
						else
							sb.Append('1');
						
						i = new MNum(sb.ToString());
					}
				}
			}
			else
				r = new MNum(x);
		}
		
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			
			// The leading ';' makes TxtCalc_KeyDown refuse to evaluate the inserted result line.
			sb.Append(";Value : ");
			
			if(IsImage())
			{
				if( !r.isZero())
				{
					sb.Append(r.ToString());
					// A true sign marks a non-negative part, as Abs sets it, so '+' joins the
					// parts as in "2+3i".
					if( i.sign )
						sb.Append("+");
				}
				// A coefficient of one is dropped, so the text reads "i" or "-i" rather than "1i".
				if( !i.isOne())
					sb.Append(i.ToString());
				else
					if(i.isMinus())
						sb.Append('-');
				sb.Append("i");
			}	
			else
				sb.Append(r.ToString());
			
			return sb.ToString();
		}
		
		public object Clone()
		{
			// Both parts are cloned so tri, square and cube can multiply T by a copy instead of by
			// itself.
			MCalc X = new MCalc();
			X.ex = ex;
			X.r = (MNum)r.Clone();
			X.i = (MNum)i.Clone();
			
			return X;
		}
		
		/// <summary>
		/// Splits only on spaces outside parentheses, e.g. "+ 1 (* 2 3)" gives "+", "1", "(* 2 3)";
		/// runs of spaces add no empty parts.
		/// </summary>
		public static string[] XSplit(string s)
		{
			ArrayList parts = new ArrayList();
			string buf="";
			int depth=0;
			
			for(int i=0;i<s.Length;i++)
			{
				if( s[i]==' '&&depth==0 )
				{
					if(buf.Length>0)
					{
						parts.Add(buf);
						buf="";
					}
				}
				else
				{
					if(s[i]=='(')depth++;
					if(s[i]==')')depth--;
					buf += s[i];
				}
			}
			if(buf.Length>0)
			{
				parts.Add(buf);
			}
			return (string[])parts.ToArray( typeof(string) );
		}
		
		public static MCalc AnalysisLisp(string s)
		{
			s = s.Trim();
			
			int s_ind = s.IndexOf('(');
			int s_last = s.LastIndexOf(')');
			// Strips one pair only when the text starts with '(' and has a later ')'; the
			// recursion peels nested wrappers such as "((5))".
			if(s_ind==0 && s_ind<s_last) 
			{
				int len = s_last;
				s_ind+=1;
				len-=s_ind;
				string exp = s.Substring(s_ind,len).Trim();
				return AnalysisLisp(exp);
			}
			
			string[] a = XSplit( s );
			
			// A lone token is a number literal; if it fails to parse, a fresh zero marked as
			// failed is returned.
			if( a.Length == 1)
			{
				MCalc mn = new MCalc();
				
				try{ mn = new MCalc(a[0]); }
				catch(Exception ex)
				{
					MessageBox.Show("0001 \n"+ex.Message);
					mn.Excepted();
				}
				
				return mn;
			}
			
			MCalc T = new MCalc();
			MCalc H;
			try
			{
				// a[1] is the first operand and the binary cases fold the rest left to right, e.g.
				// "- 10 3 2" gives (10-3)-2 = 5.
				T = AnalysisLisp(a[1]);
				switch(a[0])
				{
					case "+":
						for(int i=2;i<a.Length;i++)
						{
							H = AnalysisLisp(a[i]);
							T.Add( H );
						}
						break;
					case "-":
						for(int i=2;i<a.Length;i++)
						{
							H = AnalysisLisp(a[i]);
							T.Sub( H );
						}
						break;
					case "*":
						for(int i=2;i<a.Length;i++)
						{
							H = AnalysisLisp(a[i]);
							T.Mul( H );
						}
						break;
					case "/":
						for(int i=2;i<a.Length;i++)
						{
							H = AnalysisLisp(a[i]);
							T.Div( H );
						}
						break;
					case "\\":
						for(int i=2;i<a.Length;i++)
						{
							H = AnalysisLisp(a[i]);
							T.Quo( H );
						}
						break;
					case "%":
						// Only the second operand is used; later ones are ignored.
						H = AnalysisLisp(a[2]);
						T.Mod( H );
						break;
					case "sin":
						T.Tri(TrigFunction.Sin);
						break;
					case "cos":
						T.Tri(TrigFunction.Cos);
						break;
					case "tan":
						T.Tri(TrigFunction.Tan);
						break;
					case "asin":
						T.Tri(TrigFunction.Asin);
						break;
					case "acos":
						T.Tri(TrigFunction.Acos);
						break;
					case "atan":
						T.Tri(TrigFunction.Atan);
						break;
					case "sinh":
						T.Tri(TrigFunction.Sinh);
						break;
					case "cosh":
						T.Tri(TrigFunction.Cosh);
						break;
					case "tanh":
						T.Tri(TrigFunction.Tanh);
						break;
					case "ln":
						T.Log();
						break;
					case "log":
						// With one argument the base is 10, e.g. "log 100" gives 2.
						if(a.Length==2)
						{
							H = new MCalc("10.0");
							T.Log(H);
						}
						else
						{
							H = AnalysisLisp(a[2]);
							T.Log(H);
						}
						break;
					case "floor":
						T.Floor();
						break;
					case "abs":
						T.Abs();
						break;
					case "tri":
						// Computes n(n+1)/2, e.g. 4 gives 10.
						H = (MCalc)T.Clone();
						H.Add(new MCalc("1"));
						T.Mul(H);
						T.Div(new MCalc("2"));
						break;
					case "rect":
					case "square":
						H = (MCalc)T.Clone();
						T.Mul(H);
						break;
					case "cube":
						H = (MCalc)T.Clone();
						T.Mul(H);
						T.Mul(H);
						break;
					default:
						// An unknown operator returns the first operand unchanged.
						break;
				}
			}
			catch(Exception ex)
			{
				// Any exception from an operand or an operation ends here, and T is marked failed
				// so the editor inserts nothing.
				MessageBox.Show("0002 : Analyse Error \n"+ex.Message);
				T.Excepted();
			}
			
			return T;
		}
		
		public void Excepted()
		{
			ex = false;
		}
		
		public bool IsTrue()
		{
			return ex;
		}
		
		public bool IsImage()
		{
			return !i.isZero();
		}
		
		/// <summary>
		/// Rounds down: a positive value drops its fractional part, a negative one rounds up in
		/// magnitude, e.g. -2.5 becomes -3.
		/// </summary>
		private void Floor()
		{
			switch(r.type)
			{
				case NumDef.Flaction:
					// The numerator becomes the rounded magnitude, e.g. 7/2 gives 3 and -7/2 gives
					// 4 with the minus sign kept.
					if(r.sign)
						r.Numerator[0] = r.Numerator[0] / r.Denominator[0];
					else
						r.Numerator[0] = (ulong)Math.Ceiling((double)r.Numerator[0] / r.Denominator[0]);
					r.Denominator[0] = 1;
					break;
				case NumDef.Decimal:
					if(r.sign)
						r.Numerator[0] = (ulong)Math.Floor(r.DecimalValue[0]);
					else
						r.Numerator[0] = (ulong)Math.Ceiling(Math.Abs(r.DecimalValue[0]));
					r.Denominator[0] = 1;
					break;
				default:
					break;
			}
			r.type = NumDef.Integer;
		}
		
		private void Abs()
		{
			if(!IsImage()){
				switch(r.type)
				{
					case NumDef.Decimal:
						r.DecimalValue[0]=Math.Abs(r.DecimalValue[0]);
						r.sign = true;
						return;
					case NumDef.Flaction:
					case NumDef.Integer:
						r.sign = true;
						return;
					default:
						return;
				}
			}
			
			// A complex value becomes its modulus, e.g. 3+4i gives 5; invariant culture keeps '.'
			// as the decimal point whatever the current culture.
			double R = r.GetDouble();
			double I = i.GetDouble();
			R= R*R + I*I;
			R=Math.Sqrt(R);
			r = new MNum(R.ToString(CultureInfo.InvariantCulture));
			i = new MNum("0");
		}
		
		public void Add(MCalc x)
		{
			// A failed operand fails the whole result.
			ex &= x.ex;
			r.OperateAdd(x.r);
			i.OperateAdd(x.i);
		}
		
		public void Mul(MCalc x)
		{
			ex &= x.ex;
			// (a+bi)(c+di) = (ac-bd)+(ad+bc)i; First and Secnd keep the old a and b because r and
			// i are overwritten before they are needed, e.g. (1+2i)(3+4i) gives -5+10i.
			if( IsImage() || x.IsImage() )
			{
				MNum First = (MNum)r.Clone();
				MNum Secnd = (MNum)i.Clone();
				r.OperateMul(x.r);
				Secnd.OperateMul(x.i);
				Secnd.OperateMul(new MNum("-1"));
				r.OperateAdd(Secnd);
				i.OperateMul(x.r);
				First.OperateMul(x.i);
				i.OperateAdd(First);
			}
			else
			{
				r.OperateMul(x.r);
			}
		}
		
		public void Sub(MCalc x)
		{
			// Negates x in place, so the operand is left changed after the call.
			x.Mul(new MCalc("-1"));
			Add(x);
		}
		
		public void Div(MCalc x)
		{
			// Turns x into its reciprocal in place and then multiplies; for a complex divisor
			// 1/(c+di) = (c-di)/(c²+d²), e.g. 3+4i becomes 3/25 - 4/25i. Validity is merged by
			// Mul.
			if(!x.IsImage())
			{
				x.r.Inverse();
			}
			else
			{
				MNum A = (MNum)x.r.Clone();
				MNum B = (MNum)x.i.Clone();
				A.OperateMul(A);
				B.OperateMul(B);
				A.OperateAdd(B);
				A.Inverse();
				x.r.OperateMul(A);
				x.i.OperateMul(A);
				x.i.OperateMul(new MNum("-1"));
			}
			Mul(x);
		}
		
		public void Quo(MCalc x)
		{
			ex &= x.ex;
			if( r.type == NumDef.Integer && x.r.type == NumDef.Integer )
			{
				// Integer quotient divides magnitudes and the sign is the XOR of signs. A zero
				// divisor throws and is caught by the parser.
				r.Numerator[0] = r.Numerator[0]/x.r.Numerator[0];
				r.sign ^= !x.r.sign;
			}
			else
				Div(x);
		}
		
		public void Mod(MCalc x)
		{
			ex &= x.ex;
			// Works on the real parts only.
			r.OperateMod( x.r );
		}
		
		public void Tri(TrigFunction k)
		{
			// A complex value is left unchanged.
			if(!IsImage())
			{
				r.OperateTri(k);
			}
		}
		
		public double GetAngle()
		{
			double R,H;
			R = r.GetDouble();
			H = i.GetDouble();
			// Returns the argument in radians from Atan2(imaginary, real), e.g. -1 gives π.
			return Math.Atan2(H,R);
		}
		
		public void Log()
		{
			// Other inputs take ln z = ln|z| + i·arg z, e.g. ln(-1) gives πi.
			if(r.GetDouble()>0.0 && !IsImage() )
			{
				r.OperateLog();
			}
			else
			{
				MCalc ABS = (MCalc)Clone();
				ABS.Abs();
				ABS.r.OperateLog();
				
				// The angle must be read from this value before r is replaced on the next line.
				double D=GetAngle();
				r = (MNum)ABS.r.Clone();
				i = new MNum(D.ToString(CultureInfo.InvariantCulture));
			}
		}
		
		public void Log(MCalc MI)
		{
			// Change of base, ln(this)/ln(MI), e.g. log 8 base 2 gives 3; MI is altered by both
			// its Log and Div.
			Log();
			MI.Log();
			Div(MI);
		}
	}
}

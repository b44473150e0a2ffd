/*
 * Lets the user create or edit one condition in the workspace's DOIP table, with five function
 * selectors for its outputs and four buttons that toggle the logic values. A new condition (key
 * -1) gets the next free address under parent function 60 and is added to the table at once. An
 * existing one is taken through Clone and is written back only on OK. Changes in a selector update
 * the condition's outputs and then refresh the logic buttons. OK shifts used outputs down over
 * empty slots before storing. Cancel, or closing without OK, removes a new condition from the
 * table.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Resources;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile;
using be.cyladex.prosoft.Classes;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.resources.NBTRes;
using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft.forms
{
	public class FormCondition : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds -1 when the form is opened for a new condition; after MakeTempCondition it holds
		/// the condition's key in the table.
		/// </summary>
		private int mKey;
		/// <summary>
		/// Set from a key of -1 in Initialize. FormClosing clears it once it has removed the new
		/// entry, so that entry is removed only once.
		/// </summary>
		private bool mNew=false;
		private FormList FrmList;
		/// <summary>
		/// The working condition. For a new one this is the same object already stored in the
		/// table.
		/// </summary>
		private TTCondition mCondition;
		System.Resources.ResourceManager RsmC; 
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txbName;
		private System.Windows.Forms.GroupBox grbFormula;
		private System.Windows.Forms.Button btnLogic1;
		private System.Windows.Forms.Button btnLogic4;
		private System.Windows.Forms.Button btnLogic3;
		private System.Windows.Forms.Button btnLogic2;
		private FncSelector fncSelector5;
		private FncSelector fncSelector4;
		private FncSelector fncSelector3;
		private FncSelector fncSelector2;
		private FncSelector fncSelector1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		

		public FormCondition(int key,FormList Parent)
		{
			this.FrmList=Parent;
			mKey=key;
			Initialize();
		}

		/// <summary>
		/// Builds its own FormList on the main form with 206, so that OK and Cancel still have a
		/// list to refresh and a FrmMain to mark unsaved.
		/// </summary>
		public FormCondition(int key,FormMain Parent)
		{
			this.FrmList=new FormList(Parent,206);
			mKey=key;
			Initialize();
		}

		/// <summary>
		/// The order matters. mNew must be set before MakeTempCondition runs, and RsmC must exist
		/// before it because its error text comes from RsmC. mCondition must exist before the name,
		/// selectors and buttons are filled.
		/// </summary>
		private void Initialize()
		{
			if (mKey==-1) mNew=true;
			InitializeComponent();

			RsmC = new System.Resources.ResourceManager("be.cyladex.resources.Resources.ConditionForm", 
				typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

			this.AcceptButton = btnOK; 
			this.CancelButton = btnCancel; 

			MakeTempCondition();

			txbName.Text= (mCondition).Name;
			FillFncSelectors();
			SetLogics();
		}	
	
		private void MakeTempCondition()
		{
			if (mNew)
			{
				// Returns -1 when no address is free, and that throws with a resource text. For
				// key 12 the default name becomes the "IDS_Cond" text followed by " 12"; the key
				// is cast to short.
				mKey=WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdress(60);
				if (mKey==-1) throw new Exception(RsmC.GetString("msbText1"));
				ResourceManager RMPC=new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes",typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
				this.mCondition=new TTCondition(RMPC.GetString("IDS_Cond")+" "+mKey.ToString(),(short)mKey);
				// The entry exists in the table from now on, so the Cancel and close paths have to
				// remove it again.
				WorkspaceContext.Current.DoipTableManager.DoipTable.conditions.Add(mKey,mCondition);
			}
			else
			{
				this.mCondition=(TTCondition)WorkspaceContext.Current.DoipTableManager.DoipTable.conditions[mKey].Clone();
			}
		}
	
		private void FillFncSelectors()
		{
			FillFncSelector(fncSelector1);
			FillFncSelector(fncSelector2);
			FillFncSelector(fncSelector3);
			FillFncSelector(fncSelector4);
			FillFncSelector(fncSelector5);
		}

		private void FillFncSelector(FncSelector fncSel)
		{
			fncSel.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
			fncSel.setParentFnc(60);
			// Each selector's Tag, "0" to "4", is the index of the output it edits. int.Parse
			// throws if the Tag is not numeric.
			fncSel.setParentIndex(int.Parse(fncSel.Tag.ToString()));
			fncSel.Changed +=new FncSelectorHandler(fncSel_Changed);
			fncSel.TableChanged+= new be.cyladex.nbtfile.usercontrols.FncSelectorHandler(fncSel_TableChanged);
			fncSel.New_Button_Clicked +=new FncSelectorHandler(fncSel_New_Button_Clicked);
			fncSel.Edit_Button_Clicked +=new FncSelectorHandler(fncSel_Edit_Button_Clicked);
			fncSel.setFncSet(mCondition.GetOutput(int.Parse (fncSel.Tag.ToString())),-1);

		}

		private void SetLogics()
		{
			this.SetLogic(btnLogic1,1);
			this.SetLogic(btnLogic2,2);
			this.SetLogic(btnLogic3,3);
			this.SetLogic(btnLogic4,4);

		}
		/// <summary>
		/// A button is enabled only when output index has a nonzero function and a Load other than
		/// -1. Buttons cover indices 1 to 4, so output 0 has no logic button.
		/// </summary>
		private void SetLogic(Button btn,int index)
		{
			int fnc=mCondition.GetOutput(index).mFnc;
			int load=mCondition.GetOutput(index).Load;
			if( (fnc!=0) && load!=-1)
			{
				btn.Text=mCondition.GetLString(mCondition.GetLogic(index));
				btn.Enabled=true;
			}
			else
			{
				btn.Text="";
				btn.Enabled=false;
			}
		}


		/// <summary>
		/// After storing the output, SetLogics runs because clearing an output can disable a logic
		/// button.
		/// </summary>
		private void fncSel_Changed(object sender)
		{
			int index= int.Parse((((be.cyladex.nbtfile.usercontrols.FncSelector)sender).Tag).ToString());
			mCondition.SetOutput(index, ((be.cyladex.nbtfile.usercontrols.FncSelector)sender).GetTTFncSet());
			this.SetLogics();
		}

		/// <summary>
		/// Once any selector reports a table change, all five selectors get the table again so
		/// their lists stay in step.
		/// </summary>
		private void fncSel_TableChanged(object sender)
		{
			fncSelector1.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
			fncSelector2.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
			fncSelector3.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
			fncSelector4.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
			fncSelector5.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
		}

		private void fncSel_New_Button_Clicked(be.cyladex.nbtfile.usercontrols.FncSelector sender)
		{
			FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable,FrmList,sender.GetTTFncSet().mFnc,null);
		}

		private void fncSel_Edit_Button_Clicked(be.cyladex.nbtfile.usercontrols.FncSelector sender)
		{
			be.cyladex.nbtbase.classes.TTFncSet fncSet=sender.GetTTFncSet();
			FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable,FrmList,fncSet.mFnc,fncSet.Load,fncSet.Centrale);
		}

		private void btnLogic_Click(object sender, System.EventArgs e)
		{
			int index=int.Parse( ((Button)sender).Tag.ToString());
			int logic=mCondition.GetLogic(index);
			
			// Any logic value other than 0 becomes 0.
			if (logic==0) logic=1; else logic=0;
			mCondition.setLogic(index,logic);
			this.SetLogics();
		}

	
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if (mNew) WorkspaceContext.Current.DoipTableManager.DoipTable.conditions.Remove(mKey);
			FrmList.FillDataGrid();
			this.Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
			this.Dispose();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Moving focus to OK fires txbName's Leave handler, which copies a typed name into
			// mCondition before it is saved.
			btnOK.Focus();
			// Every output whose Load is -1 is reset to a fresh TTFncSet before compaction.
			for (int i= 0 ; i<5 ; i++) if (mCondition.GetOutput(i).Load==-1) mCondition.SetOutput(i,new TTFncSet());

			// Compaction: when an output has a function and the slot before it is empty, the
			// output, its condition and its logic move down and c steps back. Example with
			// functions [0,0,7,…]: at c=2 the 7 moves to slot 1; at c=1 it moves to slot 0; at c=0
			// the check skips c-1 = -1. The loop ends at c=5 with 7 in slot 0.
			int c = 1;
			while (c<5)
			{
				if (c!=0)
				{
					if (mCondition.GetOutput(c).mFnc!=0)
					{
						if (mCondition.GetOutput(c-1).mFnc==0)
						{
							mCondition.SetOutput(c-1,mCondition.GetOutput(c));
							mCondition.SetCondition(c-1,mCondition.GetCondition(c));
							mCondition.setLogic(c-1,mCondition.GetLogic(c));

							mCondition.SetOutput(c,new TTFncSet());
							c--;
						}
						else
							c++;
					}
					else
						c++;
				}
				else
					c++;
			}

			// For an existing condition this replaces the stored original with the edited working
			// copy.
			WorkspaceContext.Current.DoipTableManager.DoipTable.conditions[mKey]=mCondition;		
			FrmList.FrmMain.SetSaved(false);
			if (mNew)
				FrmList.FillDataGrid(mKey);
			else
				FrmList.FillDataGrid();

			this.DialogResult=DialogResult.OK;
			this.Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
			this.Dispose();
		}

		private void FormCondition_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing without OK, also by the window's close box, drops a new condition as Cancel
			// does. Under Mono, Cancel's DialogResult comes here before its Click, which then finds
			// mNew cleared.
			if (mNew && this.DialogResult!=DialogResult.OK)
			{
				WorkspaceContext.Current.DoipTableManager.DoipTable.conditions.Remove(mKey);
				mNew=false;
				FrmList.FillDataGrid();
			}
		}

		/// <summary>
		/// Blank or whitespace-only input restores the stored name. Any other input is saved
		/// trimmed.
		/// </summary>
		private void txbName_Leave(object sender, System.EventArgs e)
		{
			//controleer ingave
			if (txbName.Text.Trim().Equals("")) txbName.Text=(mCondition).Name;
			else (mCondition).Name=txbName.Text.Trim(); 
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCondition));
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblName = new System.Windows.Forms.Label();
			this.txbName = new System.Windows.Forms.TextBox();
			this.grbFormula = new System.Windows.Forms.GroupBox();
			this.btnLogic4 = new System.Windows.Forms.Button();
			this.btnLogic3 = new System.Windows.Forms.Button();
			this.btnLogic2 = new System.Windows.Forms.Button();
			this.btnLogic1 = new System.Windows.Forms.Button();
			this.fncSelector5 = new be.cyladex.nbtfile.usercontrols.FncSelector();
			this.fncSelector4 = new be.cyladex.nbtfile.usercontrols.FncSelector();
			this.fncSelector3 = new be.cyladex.nbtfile.usercontrols.FncSelector();
			this.fncSelector2 = new be.cyladex.nbtfile.usercontrols.FncSelector();
			this.fncSelector1 = new be.cyladex.nbtfile.usercontrols.FncSelector();
			this.grbFormula.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblName
			// 
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.Name = "lblName";
			// 
			// txbName
			// 
			resources.ApplyResources(this.txbName, "txbName");
			this.txbName.Name = "txbName";
			this.txbName.Leave += new System.EventHandler(this.txbName_Leave);
			// 
			// grbFormula
			// 
			this.grbFormula.Controls.Add(this.btnLogic4);
			this.grbFormula.Controls.Add(this.btnLogic3);
			this.grbFormula.Controls.Add(this.btnLogic2);
			this.grbFormula.Controls.Add(this.btnLogic1);
			this.grbFormula.Controls.Add(this.fncSelector5);
			this.grbFormula.Controls.Add(this.fncSelector4);
			this.grbFormula.Controls.Add(this.fncSelector3);
			this.grbFormula.Controls.Add(this.fncSelector2);
			this.grbFormula.Controls.Add(this.fncSelector1);
			resources.ApplyResources(this.grbFormula, "grbFormula");
			this.grbFormula.Name = "grbFormula";
			this.grbFormula.TabStop = false;
			// 
			// btnLogic4
			// 
			resources.ApplyResources(this.btnLogic4, "btnLogic4");
			this.btnLogic4.Name = "btnLogic4";
			this.btnLogic4.Tag = "4";
			this.btnLogic4.Click += new System.EventHandler(this.btnLogic_Click);
			// 
			// btnLogic3
			// 
			resources.ApplyResources(this.btnLogic3, "btnLogic3");
			this.btnLogic3.Name = "btnLogic3";
			this.btnLogic3.Tag = "3";
			this.btnLogic3.Click += new System.EventHandler(this.btnLogic_Click);
			// 
			// btnLogic2
			// 
			resources.ApplyResources(this.btnLogic2, "btnLogic2");
			this.btnLogic2.Name = "btnLogic2";
			this.btnLogic2.Tag = "2";
			this.btnLogic2.Click += new System.EventHandler(this.btnLogic_Click);
			// 
			// btnLogic1
			// 
			resources.ApplyResources(this.btnLogic1, "btnLogic1");
			this.btnLogic1.Name = "btnLogic1";
			this.btnLogic1.Tag = "1";
			this.btnLogic1.Click += new System.EventHandler(this.btnLogic_Click);
			// 
			// fncSelector5
			// 
			this.fncSelector5.ColorVisible = false;
			this.fncSelector5.DelayVisible = false;
			this.fncSelector5.FadeEnabled = false;
			this.fncSelector5.LayOut = "Condition";
			this.fncSelector5.LevelVisible = true;
			resources.ApplyResources(this.fncSelector5, "fncSelector5");
			this.fncSelector5.Name = "fncSelector5";
			this.fncSelector5.Tag = "4";
			// 
			// fncSelector4
			// 
			this.fncSelector4.ColorVisible = false;
			this.fncSelector4.DelayVisible = false;
			this.fncSelector4.FadeEnabled = false;
			this.fncSelector4.LayOut = "Condition";
			this.fncSelector4.LevelVisible = true;
			resources.ApplyResources(this.fncSelector4, "fncSelector4");
			this.fncSelector4.Name = "fncSelector4";
			this.fncSelector4.Tag = "3";
			// 
			// fncSelector3
			// 
			this.fncSelector3.ColorVisible = false;
			this.fncSelector3.DelayVisible = false;
			this.fncSelector3.FadeEnabled = false;
			this.fncSelector3.LayOut = "Condition";
			this.fncSelector3.LevelVisible = true;
			resources.ApplyResources(this.fncSelector3, "fncSelector3");
			this.fncSelector3.Name = "fncSelector3";
			this.fncSelector3.Tag = "2";
			// 
			// fncSelector2
			// 
			this.fncSelector2.ColorVisible = false;
			this.fncSelector2.DelayVisible = false;
			this.fncSelector2.FadeEnabled = false;
			this.fncSelector2.LayOut = "Condition";
			this.fncSelector2.LevelVisible = true;
			resources.ApplyResources(this.fncSelector2, "fncSelector2");
			this.fncSelector2.Name = "fncSelector2";
			this.fncSelector2.Tag = "1";
			// 
			// fncSelector1
			// 
			this.fncSelector1.ColorVisible = false;
			this.fncSelector1.DelayVisible = false;
			this.fncSelector1.FadeEnabled = false;
			this.fncSelector1.LayOut = "Condition";
			this.fncSelector1.LevelVisible = true;
			resources.ApplyResources(this.fncSelector1, "fncSelector1");
			this.fncSelector1.Name = "fncSelector1";
			this.fncSelector1.Tag = "0";
			// 
			// FormCondition
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grbFormula);
			this.Controls.Add(this.txbName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormCondition";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCondition_FormClosing);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.grbFormula.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

/*
 * Shows a card collection in a semi-transparent dark-green modal dialog: ShowDeck fills the
 * top-docked viewer, then blocks until the CLOSE button closes the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace TongIts {
  public class CardsDialog : Form {
  private System.ComponentModel.IContainer components;
  private N0.CardsViewer cardsControl;
  private N0.GameButton greenButton1;
  public CardsDialog() {
   InitializeComponent();
   }
  private void InitializeComponent() {
   cardsControl=new N0.CardsViewer();
   greenButton1=new N0.GameButton();
   this.SuspendLayout();
   // 
   // cardsControl
   // 
   cardsControl.Dock=System.Windows.Forms.DockStyle.Top;
   cardsControl.Location=new System.Drawing.Point(0,0);
   cardsControl.Name="cardsControl";
   cardsControl.Size=new System.Drawing.Size(368,283);
   cardsControl.TabIndex=0;
   cardsControl.Text="cardsPictureBox1";
   // 
   // greenButton1
   // 
   greenButton1.BackColor=System.Drawing.Color.Transparent;
   greenButton1.CornerRadius=7;
   greenButton1.Cursor=System.Windows.Forms.Cursors.Hand;
   greenButton1.Font=new System.Drawing.Font("Comic Sans MS",8F,System.Drawing.FontStyle.Bold);
   greenButton1.Location=new System.Drawing.Point(147,289);
   greenButton1.Name="greenButton1";
   greenButton1.Size=new System.Drawing.Size(75,23);
   greenButton1.TabIndex=1;
   greenButton1.Text="CLOSE";
   greenButton1.UseVisualStyleBackColor=true;
   greenButton1.Click += new System.EventHandler(this.OnCloseClicked);
   // 
   // CardsDialog
   // 
   this.AutoScaleDimensions=new System.Drawing.SizeF(6F,13F);
   this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
   this.BackColor=System.Drawing.Color.FromArgb(0,64,0);
   this.ClientSize=new System.Drawing.Size(374,320);
   this.ControlBox=false;
   this.Controls.Add(this.greenButton1);
   this.Controls.Add(this.cardsControl);
   this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedSingle;
   this.Name="CardsDialog";
   this.Opacity=0.9D;
   this.ShowIcon=false;
   this.ShowInTaskbar=false;
   this.StartPosition=System.Windows.Forms.FormStartPosition.CenterParent;
   this.ResumeLayout(false);
  }
  /// <summary>
  /// The cards are loaded before ShowDialog because ShowDialog blocks until the form closes, so
  /// anything loaded afterward would not be seen while the dialog is open.
  /// </summary>
  public void ShowDeck(N0.T6 collection) {this.cardsControl.ShowCards(collection);this.ShowDialog();}
  /// <summary>
  /// Closing a modal form hides it without disposing, so ShowDeck can reuse it.
  /// </summary>
  private void OnCloseClicked(object sender,System.EventArgs e) {this.Close();}
  protected override void Dispose(bool disposing) {if (disposing && (this.components!=null)) {this.components.Dispose();} base.Dispose(disposing);}
  }
  }

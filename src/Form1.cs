using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace sb_manager
{
    /// <summary>
    /// The main window: the queue list over manager, and a toolbar for what manager and link_item offer.
    /// </summary>
    public partial class Form1 : Form
    {
        manager man;
        int list_flag = 0;     // the list on show: 0 - downloads, 1 - uploads, 2 - finished

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            man = new manager(dataGridView1);
            man.item_event_occur += new manager.item_event(man_item_event_occur);
            Show();
            if (man.param["usr"] != "") man.log_in();
            man.start_threads();
            show_list(0);
            timer1.Start();
        }

        // Raised on the worker threads.
        void man_item_event_occur(LINK_ITEM_EVENT ev, link_item li, bool result)
        {
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(delegate { show_list(list_flag); }));
        }

        void show_list(int flag)
        {
            list_flag = flag;
            man.print_link_col(flag);
        }

        List<link_item> selected_items()
        {
            List<link_item> items = new List<link_item>();
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
                items.Add(man.link_col[(int)row.Cells[6].Value]);
            return items;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            man.refresh_link_col_print(list_flag);
        }

        private void addDownloadsButton_Click(object sender, EventArgs e)
        {
            Form2 fform = new Form2();
            if (fform.ShowDialog(this) != DialogResult.OK) return;
            // One link a line, whichever line break the text box joins them with.
            man.parse_text(fform.textBox1.Lines.Select(l => l.Trim()).Where(l => l.Length > 0).ToArray(), false);
            show_list(0);
        }

        private void addUploadsButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) != DialogResult.OK) return;
            man.parse_text(openFileDialog1.FileNames, true);
            show_list(1);
        }

        private void downloadsButton_Click(object sender, EventArgs e)
        {
            show_list(0);
        }

        private void uploadsButton_Click(object sender, EventArgs e)
        {
            show_list(1);
        }

        private void finishedButton_Click(object sender, EventArgs e)
        {
            show_list(2);
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            foreach (link_item li in selected_items()) li.restart();
            show_list(list_flag);
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            foreach (link_item li in selected_items()) li.stop();
            show_list(list_flag);
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            foreach (link_item li in selected_items())
                if (li.updown) li.delete_file();
            show_list(list_flag);
        }

        private void optionsButton_Click(object sender, EventArgs e)
        {
            Form3 fform = new Form3();
            fform.textBox1.Text = man.param["down_path"];
            fform.numericUpDown1.Value = Convert.ToDecimal(man.param["max_down"]);
            fform.textBox2.Text = man.param["usr"];
            fform.textBox3.Text = man.param["psw"];
            if (fform.ShowDialog(this) != DialogResult.OK) return;
            man.param["down_path"] = fform.textBox1.Text;
            man.param["max_down"] = fform.numericUpDown1.Value.ToString();
            man.param["usr"] = fform.textBox2.Text;
            man.param["psw"] = fform.textBox3.Text;
            man.save_params();
        }

        private void loginButton_Click(object sender, EventArgs e)
        {
            man.log_in();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Stop();
            man.stop_threads();
            foreach (link_item li in man.link_col)
                if (li.state == 1) li.stop();
            man.save_params();
            man.save_queue("queue.xml");
        }
    }
}

// Stand-in for ClosedXML.Report's XLTemplate, which no registry here serves.
// It fills a ClosedXML workbook: the named range of each variable holds one row of
// "{{item.Member}}" cells (dotted paths allowed), which becomes one row per item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ClosedXML.Excel;

namespace ClosedXML.Report
{
    public class XLTemplate : IDisposable
    {
        /// <summary>
        /// This stub fills a cell only when its whole text is a single {{item.Member}} expression
        /// and copies any other cell unchanged. ClosedXML.Report also evaluates expressions that
        /// sit among other text in a cell.
        /// </summary>
        static readonly Regex Expression = new Regex(@"^\{\{\s*item\.([\w.]+)\s*\}\}$");

        readonly XLWorkbook workbook;
        readonly Dictionary<string, IEnumerable> variables = new Dictionary<string, IEnumerable>();

        public XLTemplate(string path)
        {
            this.workbook = new XLWorkbook(path);
        }

        /// <summary>
        /// The stub accepts only collections, while ClosedXML.Report's AddVariable takes any
        /// object.
        /// </summary>
        public void AddVariable(string alias, IEnumerable items)
        {
            this.variables[alias] = items;
        }

        public XLGenerateResult Generate()
        {
            var result = new XLGenerateResult();
            foreach (var variable in this.variables)
            {
                var namedRange = this.workbook.NamedRange(variable.Key);
                if (namedRange == null)
                {
                    result.AddError($"The named range '{variable.Key}' is missing.");
                    continue;
                }

                var templateRow = namedRange.Ranges.First().FirstRow();
                var sheet = templateRow.Worksheet;
                int firstRow = templateRow.RowNumber();
                var templateCells = templateRow.Cells()
                    .Select(c => new { Column = c.Address.ColumnNumber, Text = c.GetString(), Value = c.Value, c.Style })
                    .ToList();
                var items = variable.Value.Cast<object>().ToList();

                if (items.Count > 1)
                {
                    sheet.Row(firstRow).InsertRowsBelow(items.Count - 1);
                }

                for (int i = 0; i < items.Count; i++)
                {
                    foreach (var templateCell in templateCells)
                    {
                        var cell = sheet.Cell(firstRow + i, templateCell.Column);
                        cell.Style = templateCell.Style;
                        var match = Expression.Match(templateCell.Text);
                        if (!match.Success)
                        {
                            cell.Value = templateCell.Value;
                            continue;
                        }

                        object value = items[i];
                        foreach (var member in match.Groups[1].Value.Split('.'))
                        {
                            var property = value?.GetType().GetProperty(member);
                            if (value != null && property == null)
                            {
                                result.AddError($"Unknown member '{member}' of {value.GetType().Name} in {templateCell.Text}.");
                            }
                            value = property?.GetValue(value);
                        }
                        cell.Value = value ?? string.Empty;
                    }
                }

                if (items.Count == 0)
                {
                    templateRow.Clear(XLClearOptions.Contents);
                }
            }
            return result;
        }

        public void SaveAs(string path)
        {
            this.workbook.SaveAs(path);
        }

        public void Dispose()
        {
            this.workbook.Dispose();
        }
    }

    public class XLGenerateResult
    {
        public List<TemplateError> ParsingErrors { get; } = new List<TemplateError>();

        public bool HasErrors => this.ParsingErrors.Count > 0;

        internal void AddError(string message)
        {
            if (!this.ParsingErrors.Any(e => e.Message == message))
            {
                this.ParsingErrors.Add(new TemplateError(message));
            }
        }
    }

    public class TemplateError
    {
        public TemplateError(string message)
        {
            this.Message = message;
        }

        public string Message { get; }
    }
}

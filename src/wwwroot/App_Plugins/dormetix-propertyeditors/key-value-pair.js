import { LitElement, html } from '@umbraco-cms/backoffice/external/lit';
import { UmbChangeEvent } from '@umbraco-cms/backoffice/event';
import { UmbId } from '@umbraco-cms/backoffice/id';

/** A list of rows, each a label and a value: the value is an array of {id, label, value} (Models/KeyValuePair.cs). */
export class DormeTixKeyValuePairElement extends LitElement {
    static properties = { value: { type: Array }, config: { attribute: false } };

    #set(rows) {
        this.value = rows;
        this.dispatchEvent(new UmbChangeEvent());
    }

    #update(index, field, input) {
        this.#set(this.value.map((row, i) => (i === index ? { ...row, [field]: input.value } : row)));
    }

    render() {
        const rows = this.value ?? [];
        return html`
            ${rows.map((row, index) => html`
                <div style="display: flex; gap: 6px; margin-bottom: 6px">
                    <uui-input label="Label" placeholder="Label" .value=${row.label ?? ''} @change=${(e) => this.#update(index, 'label', e.target)}></uui-input>
                    <uui-input label="Value" placeholder="Value" .value=${row.value ?? ''} @change=${(e) => this.#update(index, 'value', e.target)}></uui-input>
                    <uui-button label="Remove" look="secondary" @click=${() => this.#set(rows.filter((_, i) => i !== index))}>Remove</uui-button>
                </div>`)}
            <uui-button label="Add" look="placeholder" @click=${() => this.#set([...rows, { id: UmbId.new(), label: '', value: '' }])}>Add</uui-button>
        `;
    }
}

customElements.define('dormetix-key-value-pair', DormeTixKeyValuePairElement);
